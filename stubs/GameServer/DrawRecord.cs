// Part of the stand-in game server: one past draw of a room (for lucky_nos, init result and listTodayGames).
using System;

namespace GameServer
{
    internal class DrawRecord
    {
        public int GameId;
        public DateTime Time;
        public string TimeText;
        public string Lucky;
        public int Psv;
    }
}

using System.Collections.Generic;

/// <summary>
/// One ticket as the history panel, the games and the printer see it: the game it was played
/// in, its stakes (single, double and triple seats, or group bets), the result and its state.
/// </summary>
public class GameHistory
{
    public string gameId;
    public int playedChips;
    public int winChips;
    public bool claimed;
    public int ticketId;
    public List<Bets> BetS;
    public List<Bets> BetD;
    public List<Bets> BetT;
    public string luckyNo;
    public int bonusSpinVal;
    public string DrawTime;
    public string ticketTime;
    public bool cancelled;
    public double comm;
    public List<GroupBets> GroupBs;
    public bool hasBonus;

    public GameHistory(string gameId, int playedChips, int winChips, bool claimed, int ticketId, List<Bets> BetS, List<Bets> BetD, List<Bets> BetT, string luckyNo, int bonusSpinVal, string DrawTime, string ticketTime, bool cancelled, double comm, List<GroupBets> GroupBs, bool hasBonus)
    {
        this.gameId = gameId;
        this.playedChips = playedChips;
        this.winChips = winChips;
        this.claimed = claimed;
        this.ticketId = ticketId;
        this.BetS = BetS;
        this.BetD = BetD;
        this.BetT = BetT;
        this.luckyNo = luckyNo;
        this.bonusSpinVal = bonusSpinVal;
        this.DrawTime = DrawTime;
        this.ticketTime = ticketTime;
        this.cancelled = cancelled;
        this.comm = comm;
        this.GroupBs = GroupBs;
        this.hasBonus = hasBonus;
    }
}

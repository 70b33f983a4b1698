namespace GameUtils
{
    /// <summary>
    /// The game screens the client can load; chosen from the joined room's name.
    /// </summary>
    public enum GameType
    {
        TC1,
        TC2,
        DOUBLE_CHANCE,
        GameS2W,
        GameS2W2,
        GameJJ1,
        GameJJ2,
        GameJJ3,
        Game16C,
        Game52C,
        RT1,
        ABC1,
        TFC1,
        HR1,
        DC_AB1
    }
}

namespace GameUtils
{
    /// <summary>
    /// Outcome of a random bet: every pick placed, only some, or none.
    /// </summary>
    public enum RandomBet
    {
        FULL,
        PARTIAL,
        NONE
    }
}

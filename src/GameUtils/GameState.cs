namespace GameUtils
{
    /// <summary>
    /// Round phase of a game screen: betting open, betting closed, countdown stopped.
    /// </summary>
    public enum GameState
    {
        COUNTDOWN,
        STOP_BETTING,
        STOP_COUNTDOWN
    }
}

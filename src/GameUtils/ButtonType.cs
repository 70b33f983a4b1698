namespace GameUtils
{
    /// <summary>
    /// The play buttons a game enables and disables through EnablePlayButton.
    /// </summary>
    public enum ButtonType
    {
        CLEAR,
        REPEAT,
        DOUBLE,
        BET,
        INFO,
        ODDS,
        EVENS,
        REMOVE
    }
}

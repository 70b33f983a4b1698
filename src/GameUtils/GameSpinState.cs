namespace GameUtils
{
    /// <summary>
    /// Whether the wheel is idle during the betting session or spinning.
    /// </summary>
    public enum GameSpinState
    {
        SESSION,
        SPINNING
    }
}

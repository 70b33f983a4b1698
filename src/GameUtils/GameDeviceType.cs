namespace GameUtils
{
    /// <summary>
    /// Whether the terminal prints tickets (PRINT) or plays without a printer (NORMAL).
    /// </summary>
    public enum GameDeviceType
    {
        NORMAL,
        PRINT
    }
}

/// <summary>
/// Which ticket PrinterJob prints.
/// </summary>
public enum PrintType
{
    BETSAVED,
    CLAIM,
    ALL_CLAIM,
    CANCEL,
    AUTO_CLAIM,
    SETTINGS,
    REPRINT,
    NORMAL
}

namespace DC1
{
    /// <summary>
    /// The Double Chance win dialog, the same as TC1.WinDialog.
    /// </summary>
    public class WinDialogDC : TC1.WinDialog
    {
    }
}

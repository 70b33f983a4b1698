namespace SC1
{
    /// <summary>
    /// The 16 cards win dialog, the same as TC1.WinDialog.
    /// </summary>
    public class WinDialogSC : TC1.WinDialog
    {
    }
}

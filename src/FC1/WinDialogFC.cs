namespace FC1
{
    /// <summary>
    /// The 52 cards win dialog, the same as TC1.WinDialog.
    /// </summary>
    public class WinDialogFC : TC1.WinDialog
    {
    }
}

namespace JJ1
{
    /// <summary>
    /// The Jeeto Joker (JJ1) win dialog, the same as TC1.WinDialog.
    /// </summary>
    public class WinDialogJJ : TC1.WinDialog
    {
    }
}

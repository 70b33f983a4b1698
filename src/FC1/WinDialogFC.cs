// Replacement for the project's missing FC1.WinDialogFC: the 52 cards win dialog, the same as
// TC1.WinDialog.
namespace FC1
{
    public class WinDialogFC : TC1.WinDialog
    {
    }
}

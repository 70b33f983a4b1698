// Replacement for the project's missing JJ1.WinDialogJJ: the Jeeto Joker (JJ1) win dialog, the same as
// TC1.WinDialog.
namespace JJ1
{
    public class WinDialogJJ : TC1.WinDialog
    {
    }
}

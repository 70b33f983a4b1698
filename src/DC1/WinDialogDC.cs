// Replacement for the project's missing DC1.WinDialogDC: the Double Chance win dialog, the same as
// TC1.WinDialog.
namespace DC1
{
    public class WinDialogDC : TC1.WinDialog
    {
    }
}

// Replacement for the project's missing SC1.WinDialogSC: the 16 cards win dialog, the same as
// TC1.WinDialog.
namespace SC1
{
    public class WinDialogSC : TC1.WinDialog
    {
    }
}

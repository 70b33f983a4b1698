// Replacement for the project's missing DC1.HighlightDC: the Double Chance result highlight, the
// same as TC1.Highlight.
namespace DC1
{
    public class HighlightDC : TC1.Highlight
    {
    }
}

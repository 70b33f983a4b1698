namespace DC1
{
    /// <summary>
    /// The Double Chance result highlight, the same as TC1.Highlight.
    /// </summary>
    public class HighlightDC : TC1.Highlight
    {
    }
}

namespace SC1
{
    /// <summary>
    /// The 16 cards result highlight, the same as HighlightSTW.
    /// </summary>
    public class HighLightSC : HighlightSTW
    {
    }
}

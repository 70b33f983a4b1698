namespace FC1
{
    /// <summary>
    /// The 52 cards result highlight, the same as HighlightSTW.
    /// </summary>
    public class HighLightFC : HighlightSTW
    {
    }
}

// Replacement for the project's missing FC1.HighLightFC: the 52 cards result highlight, the same as
// HighlightSTW.
namespace FC1
{
    public class HighLightFC : HighlightSTW
    {
    }
}

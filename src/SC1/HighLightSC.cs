// Replacement for the project's missing SC1.HighLightSC: the 16 cards result highlight, the same as
// HighlightSTW.
namespace SC1
{
    public class HighLightSC : HighlightSTW
    {
    }
}

// Replacement for the project's missing FC1.InstructionPanelFC: the 52 cards how-to-play panel, the same
// as InstructionPanel.
namespace FC1
{
    public class InstructionPanelFC : InstructionPanel
    {
    }
}

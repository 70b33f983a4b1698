// Replacement for the project's missing SC1.InstructionPanelSC: the 16 cards how-to-play panel, the same
// as InstructionPanel.
namespace SC1
{
    public class InstructionPanelSC : InstructionPanel
    {
    }
}

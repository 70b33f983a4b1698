// Replacement for the project's missing JJ1.InstructionPanelJJ: the Jeeto Joker (JJ1) how-to-play panel, the same
// as InstructionPanel.
namespace JJ1
{
    public class InstructionPanelJJ : InstructionPanel
    {
    }
}

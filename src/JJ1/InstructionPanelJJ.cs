namespace JJ1
{
    /// <summary>
    /// The Jeeto Joker (JJ1) how-to-play panel, the same as InstructionPanel.
    /// </summary>
    public class InstructionPanelJJ : InstructionPanel
    {
    }
}

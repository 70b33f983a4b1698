namespace SC1
{
    /// <summary>
    /// The 16 cards how-to-play panel, the same as InstructionPanel.
    /// </summary>
    public class InstructionPanelSC : InstructionPanel
    {
    }
}

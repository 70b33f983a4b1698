namespace FC1
{
    /// <summary>
    /// The 52 cards how-to-play panel, the same as InstructionPanel.
    /// </summary>
    public class InstructionPanelFC : InstructionPanel
    {
    }
}

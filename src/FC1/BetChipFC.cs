namespace FC1
{
    /// <summary>
    /// The FC1 chip selector: a HoverButton that also makes its chip the stake of FC1's game and
    /// moves the game's chip highlight onto it.
    /// </summary>
    public class BetChipFC : HoverButton
    {
        protected override void TellGame(int chip)
        {
            Game52C game = FindObjectOfType<Game52C>();
            game.curChip = chip;
            game.chipHighlight.localPosition = transform.localPosition;
        }
    }
}

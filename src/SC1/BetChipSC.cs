namespace SC1
{
    /// <summary>
    /// The SC1 chip selector: a HoverButton that also makes its chip the stake of SC1's game and
    /// moves the game's chip highlight onto it.
    /// </summary>
    public class BetChipSC : HoverButton
    {
        protected override void TellGame(int chip)
        {
            GameJoker16C game = FindObjectOfType<GameJoker16C>();
            game.curChip = chip;
            game.chipHighlight.localPosition = transform.localPosition;
        }
    }
}

namespace JJ1
{
    /// <summary>
    /// The JJ1 chip selector: a HoverButton that also makes its chip the stake of JJ1's game and
    /// moves the game's chip highlight onto it.
    /// </summary>
    public class BetChipJJ : HoverButton
    {
        protected override void TellGame(int chip)
        {
            GameJoker game = FindObjectOfType<GameJoker>();
            game.curChip = chip;
            game.chipHighlight.localPosition = transform.localPosition;
        }
    }
}

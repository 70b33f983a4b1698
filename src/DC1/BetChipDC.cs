namespace DC1
{
    /// <summary>
    /// The DC1 chip selector: a HoverButton that also makes its chip the stake of DC1's game and
    /// moves the game's chip highlight onto it.
    /// </summary>
    public class BetChipDC : HoverButton
    {
        protected override void TellGame(int chip)
        {
            GameDC game = FindObjectOfType<GameDC>();
            game.curChip = chip;
            game.chipHighLight.transform.position = transform.position;
        }
    }
}

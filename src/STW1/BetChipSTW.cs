namespace STW1
{
    /// <summary>
    /// The STW1 chip selector: a HoverButton that also makes its chip the stake of STW1's game and
    /// moves the game's chip highlight onto it.
    /// </summary>
    public class BetChipSTW : HoverButton
    {
        protected override void TellGame(int chip)
        {
            GameSpin game = FindObjectOfType<GameSpin>();
            game.curChip = chip;
            game.chipHighLight.transform.position = transform.position;
        }
    }
}

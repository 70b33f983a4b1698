namespace RT1
{
    /// <summary>
    /// The RT1 chip selector: a HoverButton that makes its chip the stake of GameR.
    /// </summary>
    public class BetChipRT : HoverButton
    {
        protected override void TellGame(int chip)
        {
            GameR game = FindObjectOfType<GameR>();
            game.curChip = chip;
        }
    }
}

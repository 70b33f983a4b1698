// Stand-in for the RT1 chip selector (BetChipRT): a HoverButton that makes its chip the stake of GameR.
namespace RT1
{
    public class BetChipRT : HoverButton
    {
        protected override void TellGame(int chip)
        {
            GameR game = FindObjectOfType<GameR>();
            game.curChip = chip;
        }
    }
}

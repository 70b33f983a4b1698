// Stand-in for the STW2 chip selector (BetChipSTW): STW1.BetChipSTW that also makes its chip the stake of STW2's game and moves the game's chip highlight onto it.
namespace STW2
{
    public class BetChipSTW : STW1.BetChipSTW
    {
        protected override void TellGame(int chip)
        {
            GameSpin game = FindObjectOfType<GameSpin>();
            game.curChip = chip;
            game.chipHighLight.transform.position = transform.position;
        }
    }
}

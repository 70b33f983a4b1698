namespace STW2
{
    /// <summary>
    /// The STW2 chip selector: STW1.BetChipSTW that also makes its chip the stake of STW2's game
    /// and moves the game's chip highlight onto it.
    /// </summary>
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

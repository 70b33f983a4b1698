// Stand-in for the FC1 chip selector (BetChipFC): a HoverButton that also makes its chip the stake of FC1's game and moves the game's chip highlight onto it.
namespace FC1
{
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

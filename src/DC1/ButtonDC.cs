// Stand-in for the DC1 seat button (ButtonDC): the seat button of TC1.UISetup, listed in
// GameDC.clearbtnDC, with the capitalised Clear that GameDC calls. A stake on it enables GameDC's
// Clear, Double and Bet buttons.
namespace DC1
{
    public class ButtonDC : TC1.UISetup
    {
        protected override void Register(bool add)
        {
            if (add)
            {
                GameDC.clearbtnDC.Add(this);
            }
            else
            {
                GameDC.clearbtnDC.Remove(this);
            }
        }

        protected override void EnablePlayButtons()
        {
            GameDC game = FindObjectOfType<GameDC>();
            game.EnablePlayButton(GameUtils.ButtonType.CLEAR, true);
            game.EnablePlayButton(GameUtils.ButtonType.DOUBLE, true);
            game.EnablePlayButton(GameUtils.ButtonType.BET, true);
        }

        public void Clear()
        {
            clear();
        }
    }
}

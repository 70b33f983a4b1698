namespace DC1
{
    /// <summary>
    /// The DC1 seat button: the seat button of TC1.UISetup, listed in GameDC.clearbtnDC, with the
    /// capitalised Clear that GameDC calls. A stake on it enables GameDC's Clear, Double and Bet
    /// buttons.
    /// </summary>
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

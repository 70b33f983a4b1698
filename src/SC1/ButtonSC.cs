using GameUtils;

namespace SC1
{
    /// <summary>
    /// The 16-card seat button: JJ1.ButtonJJ, listed in GameJoker16C.betButtons. A stake shown on
    /// it enables the game's Clear, Double and Bet buttons (nothing in the game does); a refused
    /// stake is reported by the game's OnError.
    /// </summary>
    public class ButtonSC : JJ1.ButtonJJ
    {
        /// <summary>
        /// A refused stake goes to the game's OnError (status message and alert).
        /// </summary>
        public override void OnClick()
        {
            UIManager.Instance.SendBetRequest(seat, FindObjectOfType<GameJoker16C>().OnError);
        }

        public new void valueUpdates(int chip)
        {
            base.valueUpdates(chip);
            if (chip > 0)
            {
                EnablePlay(FindObjectOfType<GameJoker16C>());
            }
        }

        public static void EnablePlay(GameJoker16C game)
        {
            game.EnablePlayButton(ButtonType.CLEAR, true);
            game.EnablePlayButton(ButtonType.DOUBLE, true);
            game.EnablePlayButton(ButtonType.BET, true);
        }

        protected override void Register(bool add)
        {
            if (add)
            {
                GameJoker16C.betButtons.Add(this);
            }
            else
            {
                GameJoker16C.betButtons.Remove(this);
            }
        }
    }
}

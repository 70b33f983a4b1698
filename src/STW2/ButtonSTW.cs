using GameUtils;

namespace STW2
{
    /// <summary>
    /// The Spin2Win seat button of STW2: STW1.ButtonSTW, listed in STW2's own GameSpin.clearbtnSTW.
    /// </summary>
    public class ButtonSTW : STW1.ButtonSTW
    {
        protected override void Register(bool add)
        {
            if (add)
            {
                GameSpin.clearbtnSTW.Add(this);
            }
            else
            {
                GameSpin.clearbtnSTW.Remove(this);
            }
        }

        /// <summary>
        /// A stake shown on the seat enables STW2's Clear, Double and Bet buttons (nothing in the game does).
        /// </summary>
        protected override void EnablePlay()
        {
            GameSpin game = FindObjectOfType<GameSpin>();
            game.EnablePlayButton(ButtonType.CLEAR, true);
            game.EnablePlayButton(ButtonType.DOUBLE, true);
            game.EnablePlayButton(ButtonType.BET, true);
        }
    }
}

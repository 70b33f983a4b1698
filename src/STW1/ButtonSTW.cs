using GameUtils;

namespace STW1
{
    /// <summary>
    /// The Spin2Win seat button: the seat button of TC1.UISetup, listed in GameSpin.clearbtnSTW.
    /// STW2.ButtonSTW derives from it.
    /// </summary>
    public class ButtonSTW : TC1.UISetup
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
        /// Every caller passes false for `flag`; no use of it is known, so it changes nothing.
        /// A stake shown on the seat enables the game's Clear and Double buttons (nothing in the game does).
        /// </summary>
        public void valueUpdates(int chip, bool flag)
        {
            valueUpdates(chip);
            if (chip > 0)
            {
                EnablePlay();
            }
        }

        protected virtual void EnablePlay()
        {
            GameSpin game = FindObjectOfType<GameSpin>();
            game.EnablePlayButton(ButtonType.CLEAR, true);
            game.EnablePlayButton(ButtonType.DOUBLE, true);
        }
    }
}

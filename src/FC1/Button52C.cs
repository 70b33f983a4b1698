using GameUtils;
using UnityEngine.UI;

namespace FC1
{
    /// <summary>
    /// The 52-card seat button: the seat button of TC1.UISetup, listed in Game52C.clearbtn52c.
    /// valueTxt and suiteImg show the card; the chip shows the stake. A refused stake is reported
    /// by the game's OnError.
    /// </summary>
    public class Button52C : TC1.UISetup
    {
        public Image suiteImg;
        public Text valueTxt;

        protected override void Register(bool add)
        {
            if (add)
            {
                Game52C.clearbtn52c.Add(this);
            }
            else
            {
                Game52C.clearbtn52c.Remove(this);
            }
        }

        /// <summary>
        /// The game hides the chip of an empty seat, so a cleared seat hides it again.
        /// </summary>
        protected override void ShowAmount(int chip)
        {
            base.ShowAmount(chip);
            valueChipG.SetActive(chip > 0);
        }

        /// <summary>
        /// A refused stake goes to the game's OnError (status message and alert).
        /// </summary>
        public override void OnClick()
        {
            UIManager.Instance.SendBetRequest(seat, FindObjectOfType<Game52C>().OnError);
        }

        /// <summary>
        /// Every caller passes false for `flag`; no use of it is known, so it changes nothing.
        /// A stake enables the game's Clear and Double buttons (nothing in the game does).
        /// </summary>
        public void valueUpdates(int chip, bool flag)
        {
            valueUpdates(chip);
            if (chip > 0)
            {
                Game52C game = FindObjectOfType<Game52C>();
                game.EnablePlayButton(ButtonType.CLEAR, true);
                game.EnablePlayButton(ButtonType.DOUBLE, true);
            }
        }
    }
}

// Stand-in for JJ3's own seat button (JJ3.ButtonJJ): JJ1.ButtonJJ under JJ3's capitalised names,
// listed in GameJoker.betButtons, with the amount InputField that keyboard play selects.
using UnityEngine.UI;

namespace JJ3
{
    public class ButtonJJ : JJ1.ButtonJJ
    {
        public InputField inputField;

        protected override bool PlayLabelApart
        {
            get { return true; }
        }

        protected override void Register(bool add)
        {
            if (add)
            {
                GameJoker.betButtons.Add(this);
            }
            else
            {
                GameJoker.betButtons.Remove(this);
            }
        }

        /// <summary>
        /// Clears the seat; when time is over the "Play" prompt was already turned off.
        /// </summary>
        public void Clear(bool timeOver)
        {
            clear();
        }

        public void ClearPlay(bool clear)
        {
            clearPlay(clear);
        }

        public void EnablePlay(bool enable)
        {
            clearPlay(!enable);
        }

        /// <summary>
        /// Every caller passes false for `flag`; no use of it is known, so it changes nothing.
        /// </summary>
        public void ValueUpdates(int chip, bool flag)
        {
            valueUpdates(chip);
        }

        /// <summary>
        /// Keyboard play moved onto this seat: its amount field opens and takes the focus.
        /// </summary>
        public void numberSelection()
        {
            inputField.gameObject.SetActive(true);
            inputField.Select();
            inputField.ActivateInputField();
        }

        public void DisableInputField()
        {
            inputField.text = string.Empty;
            inputField.gameObject.SetActive(false);
        }
    }
}

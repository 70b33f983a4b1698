using UnityEngine;
using UnityEngine.UI;

namespace JJ3
{
    /// <summary>
    /// JJ3's seat button: JJ1.ButtonJJ under JJ3's capitalised names, listed in
    /// GameJoker.betButtons, with the amount InputField that keyboard play selects. The board is a
    /// row of J, Q, K per suit: the field's arrow neighbours are the seats beside it (left/right:
    /// value digit -/+ 1) and above and below it (up/down: suit digit -/+ 1).
    /// </summary>
    public class ButtonJJ : JJ1.ButtonJJ
    {
        public InputField inputField;

        void Start()
        {
            Navigation nav = inputField.navigation;
            nav.mode = Navigation.Mode.Explicit;
            nav.selectOnLeft = Neighbour(-1, 0);
            nav.selectOnRight = Neighbour(1, 0);
            nav.selectOnUp = Neighbour(0, -1);
            nav.selectOnDown = Neighbour(0, 1);
            inputField.navigation = nav;
        }

        Selectable Neighbour(int dValue, int dSuit)
        {
            int value = name[0] - '0' + dValue;
            int suit = name[1] - '0' + dSuit;
            if (value < 0 || value > 2 || suit < 0 || suit > 3)
            {
                return null;
            }
            return transform.parent.Find(value + "" + suit).GetComponent<Button>();
        }

        protected override bool PlayLabelApart
        {
            get { return true; }
        }

        protected override void ReportError(System.Exception e)
        {
            ReportToGame(e);
        }

        protected override void EnableGameButtons()
        {
            EnableGame();
        }

        // What JJ3's seats and its group buttons (GroupButtonJJ) both tell the game.
        internal static void ReportToGame(System.Exception e)
        {
            FindObjectOfType<GameJoker>().OnError(e);
        }

        internal static void EnableGame()
        {
            GameJoker game = FindObjectOfType<GameJoker>();
            if (game != null)
            {
                game.EnablePlayButton(GameUtils.ButtonType.CLEAR, true);
                game.EnablePlayButton(GameUtils.ButtonType.DOUBLE, true);
                game.EnablePlayButton(GameUtils.ButtonType.BET, true);
            }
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

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace JJ1
{
    /// <summary>
    /// The Jeeto Joker seat button: the seat button of TC1.UISetup, listed in GameJoker.betButtons.
    /// Its chip shows "Play" while the seat is empty; the game counts the row and column bets that
    /// reached the seat (groupBetCount, parentName, lastbetGroup). GroupButtonJJ, SC1.ButtonSC and
    /// JJ3.ButtonJJ derive from it.
    /// </summary>
    public class ButtonJJ : TC1.UISetup
    {
        public int groupBetCount;
        public List<string> parentName = new List<string>();
        public bool lastbetGroup;

        protected bool playCleared;

        // JJ3's chip shows the amount in its first Text and "Play" in its second, with its Image
        // on only under a stake; JJ1's and SC1's show both in the first Text.
        protected virtual bool PlayLabelApart
        {
            get { return false; }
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
        /// The player's click: one chip on this seat; a refused stake is reported by the game.
        /// </summary>
        public override void OnClick()
        {
            UIManager.Instance.SendBetRequest(seat, ReportError);
        }

        /// <summary>
        /// A refused stake goes to the game's OnError (status message and alert).
        /// </summary>
        protected virtual void ReportError(Exception e)
        {
            FindObjectOfType<GameJoker>().OnError(e);
        }

        /// <summary>
        /// Betting closed (true) hides the "Play" prompt of empty seats; false shows it again.
        /// </summary>
        public void clearPlay(bool clear)
        {
            playCleared = clear;
            ShowAmount(amount);
        }

        /// <summary>
        /// The drawn card's seat pulses once.
        /// </summary>
        public void PlayAnimation()
        {
            LeanTween.scale(gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.3f).setOnComplete(() =>
            {
                LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), 0.3f);
            });
        }

        /// <summary>
        /// An emptied seat also forgets the row and column bets that reached it.
        /// </summary>
        protected override void ShowAmount(int chip)
        {
            amount = chip;
            if (chip <= 0)
            {
                groupBetCount = 0;
                parentName.Clear();
                lastbetGroup = false;
            }
            ShowValue(chip);
            if (chip > 0)
            {
                EnableGameButtons();
            }
        }

        /// <summary>
        /// A stake on the board makes the game's Clear, Double and Bet buttons usable (the game
        /// code only ever turns them off).
        /// </summary>
        protected virtual void EnableGameButtons()
        {
            GameJoker game = FindObjectOfType<GameJoker>();
            if (game != null)
            {
                game.EnablePlayButton(GameUtils.ButtonType.CLEAR, true);
                game.EnablePlayButton(GameUtils.ButtonType.DOUBLE, true);
                game.EnablePlayButton(GameUtils.ButtonType.BET, true);
            }
        }

        protected void ShowValue(int value)
        {
            string play = (value <= 0 && !playCleared) ? "Play" : string.Empty;
            if (PlayLabelApart)
            {
                valueChipG.GetComponent<Image>().enabled = value > 0;
                AmountText().text = value > 0 ? value.ToString() : string.Empty;
                valueChipG.transform.GetChild(1).GetComponent<Text>().text = play;
            }
            else
            {
                AmountText().text = value > 0 ? value.ToString() : play;
            }
        }
    }
}

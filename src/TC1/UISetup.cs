using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TC1
{
    /// <summary>
    /// The seat button of the scenes. It shows the chips laid on one seat, sends the player's click
    /// (a bet) and undo on to the game through UIManager, and is the base of every game's seat and
    /// group button (ButtonDC, ButtonSTW, ButtonJJ, ButtonSC, Button52C, BetButton, GroupButtonJJ,
    /// GroupButtonSC, ButtonConnecter).
    /// </summary>
    public class UISetup : MonoBehaviour
    {
        public bool redBtn;
        // The chip shown on the seat; its first child is the Text that shows the amount.
        public GameObject valueChipG;

        // The seat's total as the game last set it.
        protected int amount;
        // Each stake laid on the seat, the last one last, so undo takes back the last chip.
        protected List<int> stakes = new List<int>();

        /// <summary>
        /// The seat number is the object's name. A triple seat is named inside its tab
        /// ("000".."099" under "xPan/InnerFrame"), so the tab gives its first digit.
        /// </summary>
        public virtual string seat
        {
            get
            {
                Transform frame = transform.parent;
                if (name.Length == 3 && frame != null && frame.name == "InnerFrame" && frame.parent != null && frame.parent.name.EndsWith("Pan"))
                {
                    return frame.parent.name.Substring(0, 1) + name.Substring(1);
                }
                return name;
            }
        }

        protected virtual void Awake()
        {
            Button button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(OnClick);
            }
            Register(true);
        }

        /// <summary>
        /// The game finds a seat by its full seat number ("InnerFrame/309"), so a triple seat takes
        /// it as its name once it is in its tab.
        /// </summary>
        protected virtual void Start()
        {
            name = seat;
        }

        protected virtual void OnDestroy()
        {
            Register(false);
        }

        /// <summary>
        /// Adds the seat to (or takes it from) the game's list of seats that clrAction clears.
        /// </summary>
        protected virtual void Register(bool add)
        {
            if (add)
            {
                GameModelTC.clearbtn.Add(this);
            }
            else
            {
                GameModelTC.clearbtn.Remove(this);
            }
        }

        /// <summary>
        /// The player's click: one chip of the game's current value on this seat.
        /// </summary>
        public virtual void OnClick()
        {
            UIManager.Instance.SendBetRequest(seat, OnBetError);
        }

        /// <summary>
        /// Takes the last chip laid on this seat back; the game answers through OnUndo.
        /// </summary>
        public virtual void Undo()
        {
            if (stakes.Count > 0)
            {
                UIManager.Instance.SendClearSingleBetRequest(stakes[stakes.Count - 1], seat, false);
            }
        }

        protected void OnBetError(Exception e)
        {
            UIManager.Instance.UpdateStatusMsg(e is MaxLimitReachedException ? Constants.MAX_LIMIT_REACHED : Constants.NOT_ENOUGH_POINTS);
        }

        /// <summary>
        /// The game sets the seat's new total. A rise is one more chip on the seat; anything else
        /// (a random bet replacing the seat, a total set outright) starts the seat's chips afresh.
        /// </summary>
        public void valueUpdates(int chip)
        {
            if (chip > amount)
            {
                stakes.Add(chip - amount);
            }
            else
            {
                stakes.Clear();
                if (chip > 0)
                {
                    stakes.Add(chip);
                }
            }
            ShowAmount(chip);
        }

        /// <summary>
        /// The game's answer to an undo: `chip` is the seat's remaining total.
        /// </summary>
        public void OnUndo(int chip)
        {
            if (stakes.Count > 0)
            {
                stakes.RemoveAt(stakes.Count - 1);
            }
            if (chip <= 0)
            {
                stakes.Clear();
            }
            ShowAmount(chip);
        }

        public virtual void clear()
        {
            stakes.Clear();
            ShowAmount(0);
        }

        protected Text AmountText()
        {
            return valueChipG.transform.GetChild(0).GetComponent<Text>();
        }

        /// <summary>
        /// The amount shows in the chip's Text, which is empty on an empty seat; a stake shows the chip.
        /// </summary>
        protected virtual void ShowAmount(int chip)
        {
            amount = chip;
            AmountText().text = chip > 0 ? chip.ToString() : string.Empty;
            if (chip > 0)
            {
                valueChipG.SetActive(true);
                EnablePlayButtons();
            }
        }

        /// <summary>
        /// A stake on the board makes the game's Clear, Double and Bet buttons usable (the game
        /// code only ever turns them off).
        /// </summary>
        protected virtual void EnablePlayButtons()
        {
            GameModelTC game = FindObjectOfType<GameModelTC>();
            if (game != null)
            {
                game.EnablePlayButton(GameUtils.ButtonType.CLEAR, true);
                game.EnablePlayButton(GameUtils.ButtonType.DOUBLE, true);
                game.EnablePlayButton(GameUtils.ButtonType.BET, true);
            }
        }
    }
}

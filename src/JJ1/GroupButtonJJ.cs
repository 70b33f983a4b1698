using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace JJ1
{
    /// <summary>
    /// The Jeeto Joker row/column button, listed in GameJoker.grpButtons. A click stakes the
    /// current chip on the group (GameJoker.SendGroupBetRequest), which goes out as one
    /// `GRP&lt;n&gt;` bet over the seats in ConnectButtons; undo takes its last chip back. Its chip
    /// shows the group's stake and any chips laid on its seats through it. SC1.GroupButtonSC and
    /// JJ3.GroupButtonJJ derive from it.
    /// </summary>
    public class GroupButtonJJ : ButtonJJ
    {
        public string[] ConnectButtons;
        public int GroupbetCount;
        public List<int> chipValueHistory = new List<int>();
        public int[] childBetValue;

        const string suitLetters = "HSDC";

        // Card values by their seat digit (JJ: J, Q, K).
        protected virtual string ValueLetters
        {
            get { return "JQK"; }
        }

        // The random-bet section of the game's board.
        protected virtual int BetSection
        {
            get { return 4; }
        }

        /// <summary>
        /// A scene lists the seats of every group. When none are listed, the last letter of the
        /// name gives them: a suit ("AH") is the row of its cards (value digit + suit digit), a
        /// value ("AK") the column of its four suits.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            if (ConnectButtons == null || ConnectButtons.Length == 0)
            {
                List<string> seats = new List<string>();
                char letter = name[name.Length - 1];
                int suit = suitLetters.IndexOf(letter);
                int value = ValueLetters.IndexOf(letter);
                if (suit >= 0)
                {
                    for (int v = 0; v < ValueLetters.Length; v++)
                    {
                        seats.Add(v + "" + suit);
                    }
                }
                else if (value >= 0)
                {
                    for (int s = 0; s < suitLetters.Length; s++)
                    {
                        seats.Add(value + "" + s);
                    }
                }
                ConnectButtons = seats.ToArray();
            }
            childBetValue = new int[Mathf.Max(ValueLetters.Length, suitLetters.Length)];
        }

        protected override void Register(bool add)
        {
            if (add)
            {
                GameJoker.grpButtons.Add(this);
            }
            else
            {
                GameJoker.grpButtons.Remove(this);
            }
        }

        // A row's seats share their suit digit; its tab is that digit, a column's the value digit.
        bool IsRow()
        {
            foreach (string s in ConnectButtons)
            {
                if (s.Substring(1, 1) != ConnectButtons[0].Substring(1, 1))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The player's click: one chip on the group itself (GameJoker.SendGroupBetRequest), sent
        /// as one bet over its ConnectButtons.
        /// </summary>
        public override void OnClick()
        {
            UIManager.Instance.SendGroupBetRequest(name, name, ReportError);
        }

        /// <summary>
        /// Takes the group's last chip back off each of its seats. A stake of the group itself
        /// (the game's group bets) is taken back when none was laid through the seats.
        /// </summary>
        public override void Undo()
        {
            if (chipValueHistory.Count > 0)
            {
                int chip = chipValueHistory[chipValueHistory.Count - 1];
                chipValueHistory.RemoveAt(chipValueHistory.Count - 1);
                GroupbetCount--;
                bool row = IsRow();
                ISFSArray bets = new SFSArray();
                foreach (string s in ConnectButtons)
                {
                    ButtonJJ seatButton = GameObject.Find(s).GetComponent<ButtonJJ>();
                    seatButton.groupBetCount--;
                    if (seatButton.parentName.Count > 0)
                    {
                        seatButton.parentName.RemoveAt(seatButton.parentName.Count - 1);
                    }
                    childBetValue[int.Parse(row ? s.Substring(0, 1) : s.Substring(1, 1))]--;
                    ISFSObject bet = new SFSObject();
                    bet.PutText("seat", s);
                    bet.PutInt("bet", chip);
                    bets.AddSFSObject(bet);
                }
                UIManager.Instance.SendUndoGroupBetRequest(bets);
            }
            else if (stakes.Count > 0)
            {
                UIManager.Instance.SendClearSingleBetRequest(stakes[stakes.Count - 1], seat, true);
            }
        }

        /// <summary>
        /// Shows the group's own stake plus the chips laid on its seats through it.
        /// </summary>
        public void UpdateTotalAmount()
        {
            int total = amount;
            foreach (int chip in chipValueHistory)
            {
                total += chip;
            }
            ShowValue(total);
        }

        /// <summary>
        /// Forgets the chips laid through the group.
        /// </summary>
        public void clearV()
        {
            GroupbetCount = 0;
            chipValueHistory.Clear();
            for (int i = 0; i < childBetValue.Length; i++)
            {
                childBetValue[i] = 0;
            }
            UpdateTotalAmount();
        }

        public override void clear()
        {
            stakes.Clear();
            amount = 0;
            clearV();
        }

        protected override void ShowAmount(int chip)
        {
            amount = chip;
            UpdateTotalAmount();
            if (chip > 0)
            {
                EnableGameButtons();
            }
        }
    }
}

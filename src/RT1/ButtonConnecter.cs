using System;
using System.Collections.Generic;

namespace RT1
{
    /// <summary>
    /// The roulette group button: a BetButton whose stake is a group bet (GameR.groupBetDict, keyed
    /// by the button's name) over the seats in ConnectButtons. Listed in GameR.clearBtnCR.
    /// </summary>
    public class ButtonConnecter : BetButton
    {
        public enum GroupBetType
        {
            C1, C2, C3, R1, R2, R3, FH, SH, ODD, EVEN, RED, BLACK
        }

        public string[] ConnectButtons;
        public GroupBetType _groupBetTypes;

        static readonly int[] redNumbers = { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };

        /// <summary>
        /// A scene lists the seats of every group. When none are listed, the seats follow from the
        /// button's name: a group's name ("C1", "R2", "RED" …) or the seats themselves ("1,2,4,5").
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            if ((ConnectButtons == null || ConnectButtons.Length == 0) && Enum.IsDefined(typeof(GroupBetType), name))
            {
                _groupBetTypes = (GroupBetType)Enum.Parse(typeof(GroupBetType), name);
                ConnectButtons = SeatsOf(_groupBetTypes);
            }
            else if ((ConnectButtons == null || ConnectButtons.Length == 0) && name.Contains(","))
            {
                ConnectButtons = name.Split(',');
            }
        }

        /// <summary>
        /// C1..C3 are the dozens; R1 is the row of 3, 6 … 36, R2 of 2 … 35, R3 of 1 … 34; FH and
        /// SH are 1-18 and 19-36.
        /// </summary>
        static string[] SeatsOf(GroupBetType type)
        {
            List<string> seats = new List<string>();
            for (int n = 1; n <= 36; n++)
            {
                bool inGroup = false;
                switch (type)
                {
                    case GroupBetType.C1: inGroup = n <= 12; break;
                    case GroupBetType.C2: inGroup = n > 12 && n <= 24; break;
                    case GroupBetType.C3: inGroup = n > 24; break;
                    case GroupBetType.R1: inGroup = n % 3 == 0; break;
                    case GroupBetType.R2: inGroup = n % 3 == 2; break;
                    case GroupBetType.R3: inGroup = n % 3 == 1; break;
                    case GroupBetType.FH: inGroup = n <= 18; break;
                    case GroupBetType.SH: inGroup = n > 18; break;
                    case GroupBetType.ODD: inGroup = n % 2 == 1; break;
                    case GroupBetType.EVEN: inGroup = n % 2 == 0; break;
                    case GroupBetType.RED: inGroup = Array.IndexOf(redNumbers, n) >= 0; break;
                    case GroupBetType.BLACK: inGroup = Array.IndexOf(redNumbers, n) < 0; break;
                }
                if (inGroup)
                {
                    seats.Add(n.ToString());
                }
            }
            return seats.ToArray();
        }

        protected override void Register(bool add)
        {
            if (add)
            {
                GameR.clearBtnCR.Add(this);
            }
            else
            {
                GameR.clearBtnCR.Remove(this);
            }
        }

        public override void OnClick()
        {
            UIManager.Instance.SendGroupBetRequest(seat, name, OnBetError);
        }

        public override void Undo()
        {
            if (stakes.Count > 0)
            {
                UIManager.Instance.SendClearSingleBetRequest(stakes[stakes.Count - 1], seat, true);
            }
        }
    }
}

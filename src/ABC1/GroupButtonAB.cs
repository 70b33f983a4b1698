using UnityEngine;

namespace ABC1
{
    /// <summary>
    /// A board button that stands for a group of seats: connectButtons are the seats it covers
    /// and _groupBetTypes is the kind of group.
    /// PrinterJob reads it to name a group bet on a ticket.
    /// </summary>
    public class GroupButtonAB : MonoBehaviour
    {
        public enum GroupBetType
        {
            SINGLE,
            SMALL,
            PERFECT,
            BIG,
            SPADE,
            HEART,
            CLUB,
            DIAMOND,
            RED,
            BLACK,
            ANDAR,
            BAHAR
        }

        public string[] connectButtons = new string[0];
        public GroupBetType _groupBetTypes;
    }
}

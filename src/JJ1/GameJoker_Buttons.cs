/*
 * Holds static registries of seat and group buttons that clrAction and DisablePlay walk; being
 * static, they are shared by every GameJoker instance.
 */
using GameUtils;
using System.Collections.Generic;
using UnityEngine;
namespace JJ1
{
    public partial class GameJoker : MonoBehaviour, GameCentre
    {
        public static List<ButtonJJ> betButtons = new List<ButtonJJ>();
        public static List<GroupButtonJJ> grpButtons = new List<GroupButtonJJ>();
    }
}

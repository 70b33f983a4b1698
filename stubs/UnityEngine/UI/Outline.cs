// Part of the Unity stand-in: the outline effect, a plain component.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Outline : UIBehaviour
    {
    }
}

// Part of the Unity stand-in: base of Text and Image.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}

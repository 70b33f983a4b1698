// Part of the Unity stand-in: the key codes that the code polls (real Unity values).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Tab = 9,
        Return = 13,
        Escape = 27,
        C = 99,
        D = 100,
        I = 105,
        L = 108,
        R = 114,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }
}

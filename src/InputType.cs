/// <summary>
/// How the terminal is played: by touch (mouse) or by keyboard.
/// </summary>
public enum InputType
{
    Touch,
    Keyboard
}

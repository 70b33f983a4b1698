/// <summary>
/// Short interface sounds played through AudioManager.PlayMusic.
/// </summary>
public enum Music
{
    BUTTON,
    UNDO,
    CHIPS
}

using UnityEngine;

/// <summary>
/// The notice board of the lobby.
/// Shown in the lobby and hidden while a game is open.
/// </summary>
public class BulletinBoard : MonoBehaviour
{
    public void Enable(bool enable)
    {
        gameObject.SetActive(enable);
    }
}

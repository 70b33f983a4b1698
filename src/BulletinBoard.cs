// Replacement for the project's missing BulletinBoard component (the notice board of the lobby).
using UnityEngine;

/// <summary>
/// Shown in the lobby and hidden while a game is open.
/// </summary>
public class BulletinBoard : MonoBehaviour
{
    public void Enable(bool enable)
    {
        gameObject.SetActive(enable);
    }
}

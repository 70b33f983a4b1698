using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the round's timer image with the share of the round that is left (sec / total).
/// </summary>
public class Timer : MonoBehaviour
{
    private static Timer timer;

    public Image timerImage;

    /// <summary>
    /// Round length in seconds, used when the caller gives none.
    /// </summary>
    public int totalTime = 60;

    public static Timer Instance
    {
        get
        {
            if (timer == null)
            {
                timer = FindObjectOfType<Timer>();
            }
            return timer;
        }
    }

    void Awake()
    {
        timer = this;
    }

    public void updateImageTimer(int sec)
    {
        updateImageTimer(sec, totalTime);
    }

    /// <summary>
    /// A total of 0 (not set in the game) falls back to totalTime.
    /// </summary>
    public void updateImageTimer(int sec, int total)
    {
        if (total <= 0)
        {
            total = totalTime;
        }
        timerImage.fillAmount = Mathf.Clamp01((float)sec / total);
    }
}

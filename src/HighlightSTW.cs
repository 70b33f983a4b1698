using UnityEngine;

/// <summary>
/// The result highlight of STW1 and STW2 (so it is global); the other games' highlights
/// derive from it.
/// Marks the drawn result: `frame` around it with its animation, `HighLightBG` behind it (the
/// games show it on a win) and an optional backing `panel`.
/// </summary>
public class HighlightSTW : MonoBehaviour
{
    public GameObject panel;
    public GameObject frame;
    public GameObject HighLightBG;
    public Animator frameAnim;

    public void EnablePanel(bool enable)
    {
        panel.SetActive(enable);
    }

    public void PlayHighlightAnim()
    {
        frame.SetActive(true);
        frameAnim.Play("HighlightAnim");
    }

    public void StopHighlightAnim()
    {
        frameAnim.Play("HighlightIdle");
    }

    /// <summary>
    /// Hides the marks of the last result before the next one.
    /// </summary>
    public virtual void Reset()
    {
        StopHighlightAnim();
        frame.SetActive(false);
        HighLightBG.SetActive(false);
    }
}

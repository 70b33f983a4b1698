using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading bar shown while a game scene loads; progress (0 to 1) fills its image.
/// </summary>
public class GenericLoader : MonoBehaviour
{
    public Image fillImage;

    private float loadProgress;

    public float progress
    {
        get
        {
            return loadProgress;
        }
        set
        {
            loadProgress = Mathf.Clamp01(value);
            fillImage.fillAmount = loadProgress;
        }
    }

    public void SetProgress(float value)
    {
        progress = value;
    }
}

using UnityEngine;

/// <summary>
/// The how-to-play panel of STW1 and STW2 (so it is global). The STW games open and close it
/// through its gameObject; the other games' panels derive from it and use EnablePanel.
/// </summary>
public class InstructionPanel : MonoBehaviour
{
    public void EnablePanel(bool enable)
    {
        gameObject.SetActive(enable);
    }
}

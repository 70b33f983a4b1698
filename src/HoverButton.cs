using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chip selector of TC1 and JJ3; every game's BetChip* derives from it. A click selects the
/// chip: it is marked (selected, enlarged), the other chips of its game are unmarked, and its value
/// becomes the game's stake (curChip).
/// </summary>
public class HoverButton : MonoBehaviour
{
    public int chips;
    public bool selected;

    /// <summary>
    /// A chip that no scene gave a value to is worth the number its name ends with, at least 1.
    /// </summary>
    protected virtual void Awake()
    {
        if (chips <= 0)
        {
            int start = name.Length;
            while (start > 0 && char.IsDigit(name[start - 1]))
            {
                start--;
            }
            int value = 0;
            if (start < name.Length)
            {
                int.TryParse(name.Substring(start), out value);
            }
            chips = Mathf.Max(1, value);
        }
        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(OnClick);
        }
    }

    public void OnClick()
    {
        SelectChip(chips);
    }

    /// <summary>
    /// Marks this chip as the selected one of its game and makes `chip` the game's stake.
    /// </summary>
    public void SelectChip(int chip)
    {
        foreach (HoverButton other in FindObjectsOfType<HoverButton>())
        {
            if (other.GetType() == GetType())
            {
                other.selected = false;
                other.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
        selected = true;
        transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        TellGame(chip);
    }

    /// <summary>
    /// TC1 and JJ3 carry HoverButtons; JJ3 also moves its chip highlight onto the chip.
    /// </summary>
    protected virtual void TellGame(int chip)
    {
        TC1.GameModelTC tripleChance = FindObjectOfType<TC1.GameModelTC>();
        if (tripleChance != null)
        {
            tripleChance.curChip = chip;
        }
        JJ3.GameJoker jeetoJoker = FindObjectOfType<JJ3.GameJoker>();
        if (jeetoJoker != null)
        {
            jeetoJoker.curChip = chip;
            jeetoJoker.chipHighlight.localPosition = transform.localPosition;
        }
    }
}

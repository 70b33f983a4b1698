using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A history row is a button; clicking it selects the row's ticket (its TicketID text) in the
/// info panel.
/// </summary>
public class GameHistoryItem : MonoBehaviour
{
    public void Init(Action<string> onClicked)
    {
        Button rowButton = GetComponent<Button>();
        rowButton.onClick.RemoveAllListeners();
        rowButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            onClicked(transform.Find("TicketID").GetComponent<Text>().text);
        });
    }
}

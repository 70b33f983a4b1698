using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The date picker of the info panel.
/// A date stepped by day or month, today at first. date is that day's local midnight as epoch
/// milliseconds, written the way the other history requests write their dates.
/// </summary>
public class CalendarController : MonoBehaviour
{
    public Text dateTxt;

    private DateTime selectedDate = DateTime.Today;

    public string date
    {
        get
        {
            TimeSpan sinceEpoch = selectedDate - new DateTime(1970, 1, 1);
            return sinceEpoch.TotalMilliseconds.ToString("####");
        }
    }

    void OnEnable()
    {
        ShowDate();
    }

    public void NextDay()
    {
        selectedDate = selectedDate.AddDays(1);
        ShowDate();
    }

    public void PreviousDay()
    {
        selectedDate = selectedDate.AddDays(-1);
        ShowDate();
    }

    public void NextMonth()
    {
        selectedDate = selectedDate.AddMonths(1);
        ShowDate();
    }

    public void PreviousMonth()
    {
        selectedDate = selectedDate.AddMonths(-1);
        ShowDate();
    }

    void ShowDate()
    {
        dateTxt.text = selectedDate.ToString("dd-MM-yyyy");
    }
}

using System;
using UnityEngine;
using UnityEngine.UI;
using Galnevio;

/// <summary>
/// The report tab of the info panel.
/// Builds the terminal's report from the ticket history the info panel has loaded
/// (GameController.gameHistory), shows it and prints it. When it is done, the callback given to
/// Init tells the info panel to enable its report button again.
/// </summary>
public class Report : MonoBehaviour
{
    public Text reportTxt;

    private Action<bool> onReportDone;
    private bool reportPending;

    public void Init(Action<bool> onDone)
    {
        onReportDone = onDone;
        reportTxt.text = string.Empty;
    }

    /// <summary>
    /// InfoPanel calls this before it shows the report tab and disables the report button, so the
    /// report is made on the panel's next frame.
    /// </summary>
    public void OnReportPressed()
    {
        reportPending = true;
    }

    void Update()
    {
        if (!reportPending)
        {
            return;
        }
        reportPending = false;

        string report = BuildReport();
        reportTxt.text = report;
        if (UIManager.Instance.printTicket)
        {
            UIManager.Instance.printJob.CreateReportData(report);
        }

        if (onReportDone != null)
        {
            onReportDone(true);
        }
    }

    /// <summary>
    /// Totals as the history tab counts them: tickets of the running draw and cancelled tickets
    /// are left out; end points are played minus won.
    /// </summary>
    string BuildReport()
    {
        GameController gm = GameController.Instance;
        int tickets = 0;
        int playTotal = 0;
        int wonTotal = 0;
        double commTotal = 0;

        foreach (GameHistory g in gm.gameHistory)
        {
            if (g.gameId == gm.spinID || g.cancelled)
            {
                continue;
            }
            tickets++;
            playTotal = playTotal + g.playedChips;
            wonTotal = wonTotal + g.winChips;
            commTotal = commTotal + g.comm;
        }

        string report = "          For Amusement Only\n";
        report = report + "           PLAY ZONE\n";
        report = report + "      TERMINAL REPORT\n";
        report = report + "Terminal : " + gm.userName + "\n";
        report = report + "Tickets : " + tickets + "\n";
        report = report + "Play Points : " + playTotal + "\n";
        report = report + "Won Points : " + wonTotal + "\n";
        report = report + "End Points : " + (playTotal - wonTotal) + "\n";
        report = report + "Commission : " + commTotal + "\n";
        report = report + "Report Time : \n" + DateTime.Now.ToString("g") + "\n";
        return report;
    }
}

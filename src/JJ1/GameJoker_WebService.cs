/*
 * Fetches today's ticket history for the logged-in user over HTTP, rebuilds
 * GameController.Instance.gameHistory from the JSON reply and, when printing is on, sends the
 * tickets selected by the PrintType to the print job. LoadHistory builds the query and starts
 * LoadData; LoadData replaces the whole history list before printing, so the print helpers see the
 * fresh data.
 */
using Galnevio;
using GameUtils;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace JJ1
{
    public partial class GameJoker : MonoBehaviour, GameCentre
    {
        /// <summary>
        /// Requests today's tickets: local midnight today is turned into milliseconds since the
        /// Unix epoch and used as both fromDate and toDate. The "####" format prints the whole
        /// number without separators, and the game parameter is JJ1 unless the game type is JJ2 or
        /// JJ3. The current UTC time goes into the time parameter.
        /// </summary>
        public void LoadHistory(PrintType printType)
        {
            DateTime tOrigin = new DateTime(1970, 1, 1);
            DateTime todayDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            TimeSpan diffBetween = todayDate - tOrigin;

            string date_milliSecond = diffBetween.TotalMilliseconds.ToString("####");

            string gameType = "JJ1";
            switch(UIManager.Instance.gameType)
            {
                case GameType.GameJJ2:
                    gameType = "JJ2";
                    break;
                 case GameType.GameJJ3:
                    gameType = "JJ3";
                    break;
            }
            string url = "http://" + Galnevio.SFSConnect.Host("203.0.113.25") + ":9097/results/printerGameResultREST/printerGameResultREST/index?username=" + Galnevio.GameController.Instance.userName + "&game="+ gameType + "&gametype=2&fromDate=" + date_milliSecond + "&toDate=" + date_milliSecond+ "&time="+ System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
            Debug.Log(url);
            StartCoroutine(LoadData(url, printType));
        }

        /// <summary>
        /// Returns the response text once the request is done; LoadData calls it only after waiting
        /// for isDone.
        /// </summary>
        private string jsonData(WWW url)
        {
            if (url.isDone)
            {
                return url.text;
            }
            return "not loaded";
        }

        /// <summary>
        /// Waits for the download, stops silently on a network error, then rebuilds the shared
        /// history from the reply's data array and prints according to printType.
        /// </summary>
        private IEnumerator LoadData(string url, PrintType printType)
        {
            string data = string.Empty;

            WWW www = new WWW(url);

            while (!www.isDone)
            {
                yield return null;
            }

            if (www.error != null)
            {
                yield break;
            }
            data = jsonData(www);
            JsonData response = JsonMapper.ToObject(data);
            JsonData tickets = response["data"];
            // Replacing rather than merging means the list holds only the tickets of this reply.
            Galnevio.GameController.Instance.gameHistory.Clear();
            for (int i = 0; i < tickets.Count; i++)
            {
                int tId = (int)tickets[i]["ticketId"];
                int pCs = (int)tickets[i]["playedChips"];
                // winChips, startChips and endChips are read as doubles and truncated, so 12.7
                // becomes 12; the other numbers must arrive as integers for their casts to
                // succeed.
                int wCs = (int)(double)tickets[i]["winChips"];
                bool claimed = (bool)tickets[i]["claimed"];
                int gameIdd = (int)tickets[i]["gameId"];
                double comm = (double)tickets[i]["stokezPoints"];
                string LN = (string)tickets[i]["luckyNo"];
                int PSV = (int)tickets[i]["bonusSpinVal"];
                // Each ticket takes GameController's current nextSpinHis as its draw time rather
                // than a value from the reply.
                string drawTime = GameController.Instance.nextSpinHis;
                string ticketTime = (string)tickets[i]["ticketTime"];
                bool canceled = (bool)tickets[i]["cancelled"];
                bool hasBonus = (bool)tickets[i]["bonusSpin"];

                int sPoint = (int)(double)tickets[i]["startChips"];
                int ePoint = (int)(double)tickets[i]["endChips"];
                List<Bets> singleBets = new List<Bets>();
                List<Bets> doubleBets = new List<Bets>();
                List<Bets> tripleBets = new List<Bets>();
                List<GroupBets> grpBet = new List<GroupBets>();

                // Game IDs get "JJ" inserted at the midpoint, as UpdateRoomID formats the room:
                // 123456 becomes "123JJ456".
                string gameId = gameIdd.ToString();
                int midIndex = gameId.Length / 2;
                string subGameId1 = gameId.Substring(0, midIndex);
                string subGameId2 = gameId.Substring(midIndex, gameId.Length - midIndex);
                gameId = subGameId1 + "JJ" + subGameId2;

                for (int r = 0; r < tickets[i]["bets"].Count; r++)
                {
                    string seatN = (string)tickets[i]["bets"][r]["seatNo"];
                    int bChip = (int)tickets[i]["bets"][r]["chips"];
                    Debug.Log(tickets[i]["bets"][r]);
                    double Pri = (double)tickets[i]["bets"][r]["prize"];
                    Bets b = new Bets(seatN, bChip, Pri);
                    // Bets are split by seat length into single, double and triple lists, and each
                    // list is then sorted by seat string.
                    if (seatN.Length == 1)
                    {
                        singleBets.Add(b);
                    }
                    else if (seatN.Length == 2)
                    {
                        doubleBets.Add(b);
                    }
                    else if (seatN.Length == 3)
                    {
                        tripleBets.Add(b);
                    }
                }
                singleBets.Sort((Bets x, Bets y) =>
                {
                    return x.seatNo.CompareTo(y.seatNo);
                });
                doubleBets.Sort((Bets x, Bets y) =>
                {
                    return x.seatNo.CompareTo(y.seatNo);
                });
                tripleBets.Sort((Bets x, Bets y) =>
                {
                    return x.seatNo.CompareTo(y.seatNo);
                });


                for (int r = 0; r < tickets[i]["groupBets"].Count; r++)
                {
                    string gId = (string)tickets[i]["groupBets"][r]["group"];
                    string seat = (string)tickets[i]["groupBets"][r]["seatNo"];
                    int bChip = (int)tickets[i]["groupBets"][r]["chips"];
                    double Pri = (double)tickets[i]["groupBets"][r]["prize"];
                    GroupBets grp = new GroupBets(gId, seat, bChip, Pri);
                    grpBet.Add(grp);
                }

                GameHistory gh = new GameHistory(gameId, pCs, wCs, claimed, tId, singleBets, doubleBets, tripleBets, LN, PSV, drawTime,ticketTime, canceled, comm, grpBet, hasBonus);
                GameController.Instance.gameHistory.Add(gh);
            }
            // BETSAVED prints the entry whose ticket ID matches GameController's ticketID,
            // AUTO_CLAIM prints the current spin's tickets, and ALL_CLAIM prints the tickets in
            // allClaimTickets; other types print nothing.
            if (UIManager.Instance.printTicket)
            {
                if (printType == PrintType.BETSAVED)
                {
                    foreach(GameHistory gh in GameController.Instance.gameHistory)
                    {
                        if(gh.ticketId.ToString() == Galnevio.GameController.Instance.ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(gh, printType,0);
                        }
                    }
                    yield break;
                }
                else if (printType == PrintType.AUTO_CLAIM)
                {
                    PrintTickets(printType);
                    yield break;
                }
                else if (printType == PrintType.ALL_CLAIM)
                {
                    PrintAllTickets(printType);
                }
            }
        }

        /// <summary>
        /// Prints entries whose formatted game ID equals the current spinID, numbering them 0, 1, 2
        /// in list order.
        /// </summary>
        void PrintTickets(PrintType printType)
        {
            int n = 0;
            foreach (GameHistory his in GameController.Instance.gameHistory)
            {
                if (his.gameId == GameController.Instance.spinID)
                {
                    UIManager.Instance.printJob.CreateData(his, printType, n);
                    n++;
                }
            }
        }

        /// <summary>
        /// Prints in the order of allClaimTickets, passing each ticket's position in that list; a
        /// ticket ID matching several history entries prints each of them.
        /// </summary>
        void PrintAllTickets(PrintType printType)
        {
            for (int i = 0; i < GameController.Instance.allClaimTickets.Count; i++)
            {
                foreach (GameHistory his in GameController.Instance.gameHistory)
                {
                    if (his.ticketId == GameController.Instance.allClaimTickets[i])
                    {
                        UIManager.Instance.printJob.CreateData(his, printType, i);
                    }
                }
            }
        }
    }
}

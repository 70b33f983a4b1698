/*
 * Drives a tabbed information panel for several game types: rules, pay slip, ticket history,
 * today's results and a report view. TabsActivate switches the tabs, and button sprites are
 * swapped to mark the active one. OnHistoryPressed, viewResultPressed and ChangeReportPage build
 * history requests per game type and hand them to the loadData coroutine. loadData parses the JSON
 * reply into GameHistory entries in GameController.Instance.gameHistory, works out the page count,
 * then rebuilds the rows through PrepareGameHistory and PopulateGameHistory. Results take the same
 * path through OnResultPressed, loadResult and PopulateResultHistory. History rows get GHClicked
 * as their callback to store selectedTicket, which ClaimTicket, DeleteTicket, PrintTicket and
 * DetailsPressed then look up in the shared gameHistory list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SFSLitJson;
using Sfs2X.Entities.Data;
using UnityEngine.UI;
using Galnevio;
using UnityEngine.Networking;
using GameUtils;
using Random = System.Random;

using System.Linq;

public class InfoPanel : MonoBehaviour
{
		/// <summary>
		/// TabsActivate switches rulesTab, payCheckTab, historyTab, resultTab and reportPanel
		/// together. betDetailsTab is opened by DetailsPressed and hidden directly by
		/// OnInfoPressed. reportPanel must also carry a Report component, which Start and
		/// OnReportPressed fetch without a null check.
		/// </summary>
		public GameObject rulesTab;
		public GameObject payCheckTab;
		public GameObject historyTab;
		public GameObject resultTab;
		public GameObject betDetailsTab;
		public GameObject reportPanel;

		[Header ("Calenders")]
		public CalendarController gameHistory0;
		/// <summary>
		/// gameHistory0 and gameHistory1 give the from and to dates as strings. viewResultPressed
		/// puts them into the history URL unchanged, while AllClaimTicket runs them through
		/// long.Parse, so a value that is not a whole number makes that claim throw before any
		/// request is sent.
		/// </summary>
		public CalendarController gameHistory1;
		public CalendarController resultCalendar;

		[Space]
		[Header ("Prefabs")]
		public GameObject paySlipSlotPrefab;

		/// <summary>
		/// Row prefab for PopulateGameHistory. The children it looks up by name for the game type
		/// in use (TicketID, BetTxt, GameIdTxt, WonTxt, EndPTxt, ClaimTxt, ResultTxt, DrawTimeTxt,
		/// CommTxt, TicketTimeTxt) must exist with a Text, along with a GameHistoryItem component,
		/// because the Find results are used without null checks.
		/// </summary>
		public GameObject gameHistoryPrefab;
		/// <summary>
		/// Result row prefab. It needs a Time child with a Text. Its Result child carries a Text
		/// for most game types; for the card games it instead needs an Image as first child and a
		/// Text as second child.
		/// </summary>
		public GameObject resultPrefab;
		/// <summary>
		/// Row prefab for DetailsPressed; children 0, 1 and 2 must hold Text components for the
		/// label, the chips and the prize.
		/// </summary>
		public GameObject BetDetailsItem;

		[Space]
		public GameObject singlePaySlipCont;

		/// <summary>
		/// The single, double and triple pay slip containers match sections 1, 2 and 3 of
		/// PopulatePaySlip. Slots are placed under the grandchild reached by
		/// GetChild(0).GetChild(0), and paySlipSlotPrefab needs NumberTxt, BetTxt and PrizeTxt
		/// children.
		/// </summary>
		public GameObject doublePaySlipCont;
		public GameObject triplePaySlipCont;
		/// <summary>
		/// gameHistoryCont, resultCont and betDetailsConstant keep their rows under the grandchild
		/// reached by GetChild(0).GetChild(0). The Clear methods destroy that grandchild's
		/// children, and the Populate methods resize it to fit the new rows.
		/// </summary>
		public GameObject gameHistoryCont;
		public GameObject resultCont;
		public GameObject betDetailsConstant;

		/// <summary>
		/// resultLoadingPanel covers the result tab from OnResultPressed until
		/// PopulateResultHistory finishes or loadResult sees a request error.
		/// gameHistoryloadingPanel plays the same part for history and is turned off by
		/// PopulateGameHistory, or by loadData on error.
		/// </summary>
		public GameObject resultLoadingPanel;
		public GameObject gameHistoryloadingPanel;
		public Button rulesBtn;
		public Button historyBtn;
		public Button resultBtn;
		public Button detailsBtn;
		public Button reportBtn;

		/// <summary>
		/// pressedSprite marks the active tab button and normalSprite the others. Each tab handler
		/// sets these by hand, so the set of buttons it resets differs from handler to handler.
		/// </summary>
		public Sprite pressedSprite;
		public Sprite normalSprite;

		/// <summary>
		/// Ticket id as text, stored by GHClicked. DeleteTicket, GHClicked, ClaimTicket and
		/// PrintTicket compare it through int.Parse, so it must be a decimal integer within int
		/// range. DetailsPressed compares it as a string instead.
		/// </summary>
		public string selectedTicket;
		/// <summary>
		/// Raw body of the latest history or result response; loadData and loadResult both
		/// overwrite it just before parsing.
		/// </summary>
		private string data;

		/// <summary>
		/// Results parsed by loadResult. The list is emptied when each request completes and is
		/// read by PrepareResultHistory.
		/// </summary>
		private List<ResultHistory> resulthistory = new List<ResultHistory> ();
		/// <summary>
		/// Set to true in Start. While it is true, PopulateGameHistory builds a row for every
		/// entry, whatever its claim, cancel or win state.
		/// </summary>
		public bool showAllHistory = true;

		[Space]
		[Header ("Game History Buttons")]
		public Button claimButtonGH;
		/// <summary>
		/// Row action buttons. GHClicked sets claim and cancel for the selected ticket.
		/// PopulateGameHistory disables all four for an empty list, enables details for a non-empty
		/// one, and enables all-claim when it meets a settled, unclaimed, winning ticket.
		/// </summary>
		public Button cancelButtonGH;
		public Button allClaimButtonGH;
		public Button detailsButtonGH;

		[Header ("Roulette")]
		public Image infoBG;
		public Sprite historyBG;
		public Sprite helpBG;

		//---------------------PAGE CYCLER------------------------///

		public int totalPages;
		/// <summary>
		/// ChangeReportPage treats currentpageNumber as one-based: paging moves only while it is
		/// above zero and within totalPages. loadData reads it to decide which paging buttons to
		/// enable, but does not set it.
		/// </summary>
		public int currentpageNumber;
		/// <summary>
		/// Reset to 0 by each history load and printed in ChangeReportPage's debug log.
		/// </summary>
		public int totalCurrentEntry;
		/// <summary>
		/// Row offset sent with paged history requests. Each page step changes it by 200, the same
		/// page size loadData uses to count pages. Example: stepping forward twice from page 1 with
		/// offset 0 reaches page 3 with offset 400.
		/// </summary>
		public int currentOffset;

		public Button increaseBtn;
		public Button decreaseBtn;

		public Text pageNumberTxt;

		/// <summary>
		/// ChangeReportPage raises the blocker while a page loads. loadData lowers it once the
		/// reply is handled or the request fails.
		/// </summary>
		public GameObject blocker;

		public Toggle claimPrintT, cancelPrintT, allHistory;

		/// <summary>
		/// Totals for the visible history, written at the end of PopulateGameHistory from
		/// playTotal, wonTotal and endPTotal.
		/// </summary>
		public Text playTotalT;
		public Text wonTotalT;
		public Text endPTotalT;

		/// <summary>
		/// Card sprites that JJResultProcess and ResultProcess52C search by name. Names must be the
		/// rank followed by the suit letter, for example QH or 10S, otherwise the lookup yields
		/// null.
		/// </summary>
		public Sprite[] resultImages;

		/// <summary>
		/// Runs when the component starts. It shows every history entry by default, hides the
		/// result loader, wires the page buttons, and hands Report a callback that re-enables
		/// reportBtn.
		/// </summary>
		void Start ()
		{
				showAllHistory = true;

				resultLoadingPanel.SetActive (false);

				///////////////// Page Cycler start /////////////////

				increaseBtn.onClick.RemoveAllListeners ();
				// RemoveAllListeners clears runtime listeners on both buttons before adding new
				// ones, so each press makes a single ChangeReportPage call even if listeners were
				// added earlier.
				decreaseBtn.onClick.RemoveAllListeners ();

				increaseBtn.onClick.AddListener (delegate() {
						ChangeReportPage (true);
				});

				decreaseBtn.onClick.AddListener (delegate() {
						ChangeReportPage (false);
				});

				/////////////////page cycler end/////////////////

				reportPanel.GetComponent<Report> ().Init (delegate (bool e) {
						// Callback given to Report.Init. OnReportPressed disables reportBtn; this
						// callback and the other tab handlers are what make it pressable again.
						reportBtn.interactable = true;
				});

		}

		/// <summary>
		/// Steps the paged history one page forward or back, changing currentOffset by 200 and
		/// currentpageNumber by 1 when the bounds allow. It then always requests the page at the
		/// current offset, so a press at a boundary reloads the same page. Example: page 1 of 3
		/// with offset 0 and increase true gives page 2 with offset 200.
		/// </summary>
		public void ChangeReportPage (bool increase)
		{
				// Base path for this request; the paged endpoint and its query are appended
				// further down.
				string url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/";
				DateTime time = new DateTime (1970, 1, 1); // adding the initiali date and 0 for the meille seconds
				DateTime currentTime = new DateTime (DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day); // adding latest selected time and converting that to int
				TimeSpan ovarallTime = currentTime - time; // getting the final time for converting it into milesecond

				if (increase) {
						// Forward moves only from a page between 1 and totalPages - 1. On the last
						// page, or with page 0, the values stay put.
						if (currentpageNumber < totalPages && currentpageNumber > 0) {
								currentOffset = currentOffset + 200;
								currentpageNumber = currentpageNumber + 1;
						}

				} else {
						// Backward moves one step down from any page from 1 to totalPages.
						if (currentpageNumber > 0 && currentpageNumber <= totalPages) {
								Debug.Log (currentpageNumber + " page no " + totalCurrentEntry);
								currentOffset = currentOffset - 200;
								currentpageNumber = currentpageNumber - 1;
						}
				}

				// The request carries only the user name and the offset; the page number stays on
				// the client.
				string realUrl = url + "gameHistoryREST/playerGamesNew?username=" + GameController.Instance.userName + "&offset=" + currentOffset;
				Debug.Log (realUrl);
				WWW www = new WWW (realUrl);
				StartCoroutine (loadData (www));
				// Raised after the coroutine starts; loadData lowers it once the reply is handled.
				blocker.SetActive (true);
		}

		/// <summary>
		/// Sends a PRINTER_DELETE extension request for the selected ticket, and sends nothing when
		/// no ticket is selected. The ticket id is filled only when the matching history entry
		/// belongs to the current spin (its gameId equals spinID). A match from an older game shows
		/// TICKET_CANCEL_FAILED and leaves the id at its initial value.
		/// </summary>
		public void DeleteTicket ()
		{
				long ticketId = 0;
				if (!string.IsNullOrEmpty (selectedTicket)) {
						SFSObject data = new SFSObject ();

						foreach (GameHistory g in GameController.Instance.gameHistory) {
								// int.Parse runs once per entry and throws a FormatException if
								// selectedTicket is not a number.
								if (g.ticketId == int.Parse (selectedTicket)) {
										if (g.gameId == GameController.Instance.spinID) {
												long.TryParse (g.ticketId.ToString (), out ticketId);
										} else {
												UIManager.Instance.UpdateStatusMsg (Constants.TICKET_CANCEL_FAILED);
										}
								}
						}
						data.PutLong ("ticket_id", ticketId);
						data.PutUtfString ("cmd", "delete");
						SFSConnect.Instance.SendExtensionRequest ("PRINTER_DELETE", data);
				}
		}

		/// <summary>
		/// Passed to each history row's GameHistoryItem; it stores the selection and sets claim and
		/// cancel availability from that ticket's state. The second check runs after the first and
		/// overrides it for winning tickets. Example: luckyNo "7", winChips 50, neither claimed nor
		/// cancelled: the first block turns both buttons off, then the second turns claim on. A
		/// ticket with an empty luckyNo and no winnings can be cancelled but not claimed.
		/// </summary>
		internal void GHClicked (string ticket)
		{
				selectedTicket = ticket;
				if (!string.IsNullOrEmpty (ticket)) {
						GameController gm = GameController.Instance;
						foreach (GameHistory g in gm.gameHistory) {
								if (g.ticketId == int.Parse (ticket)) {
										if (g.luckyNo == string.Empty) {
												claimButtonGH.interactable = false;
												cancelButtonGH.interactable = true;
										} else {
												claimButtonGH.interactable = false;
												cancelButtonGH.interactable = false;
										}

										// A claimed winner locks both buttons. For a ticket with
										// winChips 0, the first block's result stands.
										if (g.winChips > 0 && !g.claimed && !g.cancelled) {
												claimButtonGH.interactable = true;
												cancelButtonGH.interactable = false;
										} else if (g.winChips > 0 && g.claimed && !g.cancelled) {
												claimButtonGH.interactable = false;
												cancelButtonGH.interactable = false;
										}
								}
						}
				}
		}

		/// <summary>
		/// Hides the panel; the On...Pressed handlers reactivate it when a tab is opened.
		/// </summary>
		public void Init ()
		{

				gameObject.SetActive (false);
		}

		/// <summary>
		/// Opens the rules tab. It also re-enables reportBtn in case OnReportPressed left it off,
		/// and swaps the optional background to helpBG.
		/// </summary>
		public void OnRulesPressed ()
		{
				reportBtn.interactable = true;
				rulesBtn.GetComponent<Image> ().sprite = pressedSprite;
				reportBtn.GetComponent<Image> ().sprite = normalSprite;
				historyBtn.GetComponent<Image> ().sprite = normalSprite;
				resultBtn.GetComponent<Image> ().sprite = normalSprite;
				AudioManager.Instance.PlayMusic (Music.CHIPS);
				gameObject.SetActive (true);

				if (infoBG) {
						infoBG.sprite = helpBG;
				}
				TabsActivate (true, false, false, false, false);
		}

		/// <summary>
		/// Opens the pay slip tab. Unlike the other handlers, it touches neither reportBtn's sprite
		/// nor its interactable state.
		/// </summary>
		public void OnPayCheckPressed ()
		{
				rulesBtn.GetComponent<Image> ().sprite = normalSprite;
				historyBtn.GetComponent<Image> ().sprite = normalSprite;
				resultBtn.GetComponent<Image> ().sprite = normalSprite;
				gameObject.SetActive (true);
				TabsActivate (false, true, false, false, false);
		}

		/// <summary>
		/// Hands off to the Report component first, then disables reportBtn and shows only the
		/// report panel. The button stays disabled until the Init callback from Start or another
		/// tab handler re-enables it.
		/// </summary>
		public void OnReportPressed ()
		{
				reportPanel.GetComponent<Report> ().OnReportPressed ();
				reportBtn.interactable = false;

				rulesBtn.GetComponent<Image> ().sprite = normalSprite;
				historyBtn.GetComponent<Image> ().sprite = normalSprite;
				resultBtn.GetComponent<Image> ().sprite = normalSprite;
				reportBtn.GetComponent<Image> ().sprite = pressedSprite;
				TabsActivate (false, false, false, false, true);
		}

		/// <summary>
		/// Returns the response text once the request has finished, otherwise the placeholder "not
		/// loaded". Both callers wait for isDone first, so they receive the body.
		/// </summary>
		string jsonData (WWW url)
		{
				if (url.isDone) {
						return url.text;
				}
				return "not loaded";
		}

		/// <summary>
		/// Coroutine behind every history request. It polls once per frame until the request
		/// finishes, then either stops on an error or does the full update: replace
		/// GameController.Instance.gameHistory with the parsed tickets, recompute totalPages and
		/// the paging buttons, lower the blocker and rebuild the rows.
		/// </summary>
		IEnumerator loadData (WWW www)
		{
				Debug.Log (www.url);
				while (!www.isDone) {
						yield return null;
				}
				// Any request error ends here. The blocker and the history loader come down, and
				// gameHistory, totalPages and the rows keep their earlier values.
				if (www.error != null) {
						// A failed request leaves the list as it was.
						blocker.SetActive (false);
						gameHistoryloadingPanel.SetActive (false);
						yield break;
				}
				// The reply is an object holding a data array of tickets and a totalCount of all
				// matching tickets.
				data = jsonData (www);
				JsonData json = JsonMapper.ToObject (data);

				// Cleared only after the error check, so a failed request keeps the previous
				// tickets while a completed one replaces them all.
				GameController.Instance.gameHistory.Clear ();

				totalCurrentEntry = 0;
				JsonData tickets = json ["data"];
				int totalEntrys = (int)json ["totalCount"];
				totalPages = 0;

				// Ceiling division of totalCount by the 200-row page size. Example: 450 becomes
				// 250 with 1 page, then 50 with 2 pages, and the remainder adds page 3. 400 gives
				// 2 pages and 0 gives 0.
				while (totalEntrys > 200) {
						totalPages++;
						totalEntrys -= 200;
				}
				if (totalEntrys > 0) {
						totalPages++;
				}

				for (int i = 0; i < tickets.Count; i++) {
						// playedChips and winChips arrive as strings and go through int.Parse. The
						// other fields are cast directly, so each must already have the JSON type
						// its cast expects, or the cast fails and the coroutine stops.
						int ticketId = (int)tickets [i] ["ticketId"];
						int playedChips = int.Parse ((string)tickets [i] ["playedChips"]);
						int winChips = int.Parse ((string)tickets [i] ["winChips"]);
						bool claimed = (bool)tickets [i] ["claimed"];
						int gameId = (int)tickets [i] ["gameId"];
						double comm = (double)tickets [i] ["stokezPoints"];
						string luckyNo = (string)tickets [i] ["luckyNo"];
						int bonusSpinVal = (int)tickets [i] ["bonusSpinVal"];
						string drawTime = (string)tickets [i] ["spinTime"];
						string ticketTime = (string)tickets [i] ["ticketTime"];
						bool canceled = (bool)tickets [i] ["cancelled"];
						// Every entry built here has hasBonus true, so for these tickets
						// PopulateGameHistory picks the result suffix from bonusSpinVal alone.
						bool hasBonus = true;
						List<Bets> singleBets = new List<Bets> ();
						List<Bets> doubleBets = new List<Bets> ();
						List<Bets> tripleBets = new List<Bets> ();

						string gameIdString = gameId.ToString ();
						int gameIdLen = gameIdString.Length / 2;
						int betAmtNoComm = playedChips - winChips;

						// Bets are split by seat length: one character is a single, two a double,
						// three a triple, and any other length is dropped. Example: seats "7",
						// "45", "123" and "1234" give one of each and lose the last.
						for (int j = 0; j < tickets [i] ["bets"].Count; j++) {
								string seat = (string)tickets [i] ["bets"] [j] ["seatNo"];
								int chips = (int)tickets [i] ["bets"] [j] ["chips"];
								double prize = (double)tickets [i] ["bets"] [j] ["prize"];

								Bets b = new Bets (seat, chips, prize);
								if (seat.Length == 1)
										singleBets.Add (b);
								else if (seat.Length == 2)
										doubleBets.Add (b);
								else if (seat.Length == 3)
										tripleBets.Add (b);
						}

						// add game specific sorting
						switch (UIManager.Instance.gameType) {
						// For DC_AB1, singles are ordered by their first character only. List.Sort
						// is not stable, so seats sharing that character come out in no defined
						// order among themselves.
						case GameUtils.GameType.DC_AB1:
								singleBets.Sort ((Bets x, Bets y) => {
										return x.seatNo.Substring (0, 1).CompareTo (y.seatNo.Substring (0, 1));
								});

								doubleBets.Sort ((Bets x, Bets y) => {
										return x.seatNo.CompareTo (y.seatNo);
								});

								tripleBets.Sort ((Bets x, Bets y) => {
										return x.seatNo.CompareTo (y.seatNo);
								});

								break;
						// Other game types order every group by plain string comparison of the
						// seat, so "10" comes before "9".
						default:
								singleBets.Sort ((Bets x, Bets y) => {
										return x.seatNo.CompareTo (y.seatNo);
								});

								doubleBets.Sort ((Bets x, Bets y) => {
										return x.seatNo.CompareTo (y.seatNo);
								});

								tripleBets.Sort ((Bets x, Bets y) => {
										return x.seatNo.CompareTo (y.seatNo);
								});
								break;
						}

						// Group bets are copied in the order they arrive, without sorting.
						List<GroupBets> groupBets = new List<GroupBets> ();
						for (int j = 0; j < tickets [i] ["groupBets"].Count; j++) {

								string group = (string)tickets [i] ["groupBets"] [j] ["group"];
								string seatNo = (string)tickets [i] ["groupBets"] [j] ["seatNo"];
								int chips = (int)tickets [i] ["groupBets"] [j] ["chips"];
								double prize = (double)tickets [i] ["groupBets"] [j] ["prize"];

								GroupBets gBet = new GroupBets (group, seatNo, chips, prize);

								groupBets.Add (gBet);
						}

						// gameIdString becomes the ticket's gameId, which other methods compare
						// with GameController.Instance.spinID to pick out the current spin's
						// tickets.
						GameHistory item = new GameHistory (gameIdString, playedChips, winChips, claimed, ticketId, singleBets,
								                doubleBets, tripleBets, luckyNo, bonusSpinVal, drawTime, ticketTime, canceled, comm, groupBets, hasBonus);
						GameController.Instance.gameHistory.Add (item);
				}

				// The paging buttons depend on currentpageNumber against totalPages, but only when
				// more than one ticket came back; otherwise both are disabled and the page label
				// shows 0. Example: page 1 of 3 disables back and enables forward, and page 3 of 3
				// does the reverse.
				if (GameController.Instance.gameHistory.Count > 1) {
						if (currentpageNumber == 1 && totalPages > 1) {
								decreaseBtn.interactable = false;
								increaseBtn.interactable = true;
						} else if (currentpageNumber == 1 && currentpageNumber == totalPages) {
								decreaseBtn.interactable = false;
								increaseBtn.interactable = false;
						} else if (currentpageNumber == totalPages && currentpageNumber > 1) {
								decreaseBtn.interactable = true;
								increaseBtn.interactable = false;
						} else {
								decreaseBtn.interactable = true;
								increaseBtn.interactable = true;
						}
				} else {
						decreaseBtn.interactable = false;
						increaseBtn.interactable = false;
						pageNumberTxt.text = "0";
				}
				//////////// Page number end ////////////

				blocker.SetActive (false);

				// Rows are rebuilt from the new list on each load.
				PrepareGameHistory ();
		}

		/// <summary>
		/// Bubble sort by numeric seat value, done in place; the returned list is the same object.
		/// Each outer pass moves the largest remaining seat to the end. Example: "12", "3", "7"
		/// becomes "3", "7", "12". int.Parse throws on a non-numeric seat, which can leave the list
		/// partly sorted.
		/// </summary>
		public List<Bets> sort (List<Bets> list)
		{
				Bets temp;
				for (int i = 1; i <= list.Count; i++) {
						for (int j = 0; j < list.Count - i; j++) {
								if (int.Parse (list [j].seatNo) > int.Parse (list [j + 1].seatNo)) {
										temp = list [j];
										list [j] = list [j + 1];
										list [j + 1] = temp;
								}
						}
				}
				return list;
		}

		/// <summary>
		/// Opens the history tab and requests today's tickets for the current game type. The cases
		/// differ only in the game code in the URL and in which button sprites, music and tab they
		/// set; the from and to dates are both today. A game type with no case shows the loading
		/// panel and re-enables reportBtn, but sends nothing.
		/// </summary>
		public void OnHistoryPressed ()
		{
				reportBtn.interactable = true;
				gameHistoryloadingPanel.SetActive (true);

				// Local midnight today minus the epoch date, as a TimeSpan. Neither DateTime
				// carries a time zone, so the difference is the plain calendar distance: a day two
				// days after the epoch date gives 172800000 milliseconds.
				DateTime time = new DateTime (1970, 1, 1); // adding the initiali date and 0 for the meille seconds
				DateTime currentTime = new DateTime (DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day); // adding latest selected time and converting that to int
				TimeSpan ovarallTime = currentTime - time; // getting the final time for converting it into milesecond


				// The "####" format prints the whole number of milliseconds with no separators or
				// decimals. From, to and time all get this same value, so the request covers today
				// only.
				string currentTimeC = ovarallTime.TotalMilliseconds.ToString ("####");

				string selectedTimeFrom = ovarallTime.TotalMilliseconds.ToString ("####");

				string selectedTimeTo = ovarallTime.TotalMilliseconds.ToString ("####");

				string url;

				string username = GameController.Instance.userName;

				switch (UIManager.Instance.gameType) {
				case GameUtils.GameType.TC1:
						gameHistoryloadingPanel.SetActive (true);
						// TC1 history. The same URL shape repeats in every case, with only the
						// game code changed.
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=TC1&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + currentTimeC + "offset=" + currentOffset;
						Debug.Log (url);
						WWW www = new WWW (url);
						StartCoroutine (loadData (www));
						historyBtn.GetComponent<Image> ().sprite = pressedSprite;
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						rulesBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						gameObject.SetActive (true);
						TabsActivate (false, false, true, false, false);
						break;

				case GameUtils.GameType.TC2:
						gameHistoryloadingPanel.SetActive (true);
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=TC2&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + currentTimeC + "offset=" + currentOffset;
						Debug.Log (url);
						www = new WWW (url);
						StartCoroutine (loadData (www));
						historyBtn.GetComponent<Image> ().sprite = pressedSprite;
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						rulesBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						gameObject.SetActive (true);
						TabsActivate (false, false, true, false, false);
						break;

				// Both S2W variants share the STW1 history.
				case GameUtils.GameType.GameS2W:
				case GameUtils.GameType.GameS2W2:
						historyBtn.GetComponent<Image> ().sprite = pressedSprite;
						rulesBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						AudioManager.Instance.PlayMusic (Music.CHIPS);
						gameObject.SetActive (true);
						TabsActivate (false, false, true, false, false);
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=STW1&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + currentTimeC + "offset=" + currentOffset;
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				// DOUBLE_CHANCE requests game code DC1, while DC_AB1 further down uses AB1.
				case GameUtils.GameType.DOUBLE_CHANCE:
						historyBtn.GetComponent<Image> ().sprite = pressedSprite;
						rulesBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						gameObject.SetActive (true);
						TabsActivate (false, false, true, false, false);
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=DC1&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + currentTimeC + "offset=" + currentOffset;
						Debug.Log (url);
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.GameJJ1:
						historyBtn.GetComponent<Image> ().sprite = pressedSprite;
						rulesBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						AudioManager.Instance.PlayMusic (Music.CHIPS);
						gameObject.SetActive (true);
						TabsActivate (false, false, true, false, false);

						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=JJ1&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + currentTimeC + "offset=" + currentOffset;
						Debug.Log (url);
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.GameJJ2:
						historyBtn.GetComponent<Image> ().sprite = pressedSprite;
						rulesBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						AudioManager.Instance.PlayMusic (Music.CHIPS);
						gameObject.SetActive (true);
						TabsActivate (false, false, true, false, false);

						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=JJ2&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + currentTimeC + "offset=" + currentOffset;
						Debug.Log (url);
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.GameJJ3:
						historyBtn.GetComponent<Image> ().sprite = pressedSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						AudioManager.Instance.PlayMusic (Music.CHIPS);
						gameObject.SetActive (true);
						TabsActivate (false, false, true, false, false);
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=JJ3&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + currentTimeC + "offset=" + currentOffset;
						Debug.Log (url);
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				// Game16C asks for SC1 and Game52C for FC1, the same codes used by
				// viewResultPressed and OnResultPressed.
				case GameUtils.GameType.Game16C:
						historyBtn.GetComponent<Image> ().sprite = pressedSprite;
						rulesBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						AudioManager.Instance.PlayMusic (Music.CHIPS);
						gameObject.SetActive (true);
						TabsActivate (false, false, true, false, false);

						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=SC1&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + currentTimeC + "offset=" + currentOffset;
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.Game52C:
						historyBtn.GetComponent<Image> ().sprite = pressedSprite;
						rulesBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						AudioManager.Instance.PlayMusic (Music.CHIPS);
						gameObject.SetActive (true);
						TabsActivate (false, false, true, false, false);

						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=FC1&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + currentTimeC + "offset=" + currentOffset;
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.RT1:
						AudioManager.Instance.PlayMusic (Music.CHIPS);

						historyBtn.GetComponent<Image> ().sprite = pressedSprite;
						rulesBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						gameObject.SetActive (true);
						TabsActivate (false, false, true, false, false);

						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=RT1&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + currentTimeC + "offset=" + currentOffset;
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.ABC1:
						AudioManager.Instance.PlayMusic (Music.CHIPS);

						historyBtn.GetComponent<Image> ().sprite = pressedSprite;
						rulesBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						gameObject.SetActive (true);
						TabsActivate (false, false, true, false, false);

						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=ABC1&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + currentTimeC + "offset=" + currentOffset;
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.TFC1:
						AudioManager.Instance.PlayMusic (Music.CHIPS);

						historyBtn.GetComponent<Image> ().sprite = pressedSprite;
						rulesBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						gameObject.SetActive (true);
						TabsActivate (false, false, true, false, false);

						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=TFC1&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + currentTimeC + "offset=" + currentOffset;
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.HR1:
						AudioManager.Instance.PlayMusic (Music.CHIPS);

						historyBtn.GetComponent<Image> ().sprite = pressedSprite;
						rulesBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						gameObject.SetActive (true);
						TabsActivate (false, false, true, false, false);

						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=HR1&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + currentTimeC + "offset=" + currentOffset;
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.DC_AB1:
						AudioManager.Instance.PlayMusic (Music.CHIPS);

						historyBtn.GetComponent<Image> ().sprite = pressedSprite;
						rulesBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						gameObject.SetActive (true);
						TabsActivate (false, false, true, false, false);

						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=AB1&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + currentTimeC + "offset=" + currentOffset;
						www = new WWW (url);
						StartCoroutine (loadData (www));

						break;
				}
		}

		/// <summary>
		/// Requests history for the range picked in the two calendars rather than today, using the
		/// same per-game codes as OnHistoryPressed. It changes no tab or button sprite, so the tab
		/// and button state stay as they were.
		/// </summary>
		public void viewResultPressed (bool history)
		{
				reportBtn.interactable = true;
				gameHistoryloadingPanel.SetActive (true);

				DateTime time = new DateTime (1970, 1, 1); // adding the initiali date and 0 for the meille seconds
				DateTime currentTime = new DateTime (DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day); // adding latest selected time and converting that to int
				TimeSpan ovarallTime = currentTime - time; // getting the final time for converting it into milesecond

				// The calendar values go into fromDate and toDate as given; the time parameter is
				// still today's midnight in milliseconds.
				string selectedTimeFrom = gameHistory0.date;

				string selectedTimeTo = gameHistory1.date;

				string selectedTime = ovarallTime.TotalMilliseconds.ToString ("####");

				string url;
				string username = GameController.Instance.userName;
				gameHistoryloadingPanel.SetActive (true);
				switch (UIManager.Instance.gameType) {
				case GameUtils.GameType.TC1:
						gameHistoryloadingPanel.SetActive (true);
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=TC1" + "&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + selectedTime + "offset=" + currentOffset;
						Debug.Log (url);
						WWW www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.TC2:
						gameHistoryloadingPanel.SetActive (true);
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=TC2" + "&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + selectedTime + "offset=" + currentOffset;
						Debug.Log (url);
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.GameS2W:
				case GameUtils.GameType.GameS2W2:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=STW1" + "&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + selectedTime + "offset=" + currentOffset;
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.DOUBLE_CHANCE:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=DC1" + "&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + selectedTime + "offset=" + currentOffset;
						Debug.Log (url);

						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.GameJJ1:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=JJ1" + "&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + selectedTime + "offset=" + currentOffset;
						Debug.Log (url);
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.GameJJ2:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=JJ2" + "&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + selectedTime + "offset=" + currentOffset;
						Debug.Log (url);
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.GameJJ3:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=JJ3" + "&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + selectedTime + "offset=" + currentOffset;
						Debug.Log (url);
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.Game16C:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=SC1" + "&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + selectedTime + "offset=" + currentOffset;
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.Game52C:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=FC1" + "&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + selectedTime + "offset=" + currentOffset;
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.RT1:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=RT1" + "&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + selectedTime + "offset=" + currentOffset;
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.ABC1:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=ABC1" + "&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + selectedTime + "offset=" + currentOffset;
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.TFC1:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=TFC1" + "&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + selectedTime + "offset=" + currentOffset;
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.HR1:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=HR1" + "&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + selectedTime + "offset=" + currentOffset;
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;

				case GameUtils.GameType.DC_AB1:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/index?username=" + username + "&game=AB1" + "&fromDate=" + selectedTimeFrom + "&toDate=" + selectedTimeTo + "&time=" + selectedTime + "offset=" + currentOffset;
						www = new WWW (url);
						StartCoroutine (loadData (www));
						break;
				}
		}

		/// <summary>
		/// Coroutine behind the results request. It waits for completion and clears resulthistory;
		/// on success it reads a top-level JSON array of results into the list and rebuilds the
		/// result rows.
		/// </summary>
		IEnumerator loadResult (WWW www)
		{
				while (!www.isDone) {
						yield return null;
				}
				Debug.Log (www.url);
				// Cleared before the error check, so after a failed request the list is empty
				// while the rows already on screen are not rebuilt.
				resulthistory.Clear ();
				if (www.error != null) {
						// A failed request leaves the results as they were.
						resultLoadingPanel.SetActive (false);
						yield break;
				}
				data = jsonData (www);

				JsonData json = JsonMapper.ToObject (data);

				for (int i = 0; i < json.Count; i++) {
						string drawTime = (string)json [i] ["spinTime"];
						string luckyNo = (string)json [i] ["luckyNo"];
						int bonusSpinVal = (int)json [i] ["bonusSpinVal"];

						string multipulier;
						// A bonus value of 1 shows as N; any other value shows as the value
						// followed by X. Example: 3 gives "3X".
						if (bonusSpinVal == 1) {
								multipulier = "N";
						} else {
								multipulier = bonusSpinVal + "X";
						}
						ResultHistory result = new ResultHistory (drawTime, luckyNo, multipulier);
						resulthistory.Add (result);

				}
				PrepareResultHistory ();
		}

		/// <summary>
		/// Opens the results tab and requests today's results; the query carries the game code and
		/// the current UTC time as text. The invariant culture keeps the digits and separators
		/// independent of the device's locale.
		/// </summary>
		public void OnResultPressed ()
		{
				reportBtn.interactable = true;

				resultLoadingPanel.SetActive (true);
				TabsActivate (false, false, false, true, false);

				// Stays empty for a game type with no case below; the request is started either
				// way.
				string url = string.Empty;

				string timeObject = DateTime.UtcNow.ToString ("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);

				switch (UIManager.Instance.gameType) {
				case GameUtils.GameType.TC1:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/listTodayGames?username=" + GameController.Instance.userName + "&game=TC1" + "&time=" + timeObject;
						break;
				case GameUtils.GameType.TC2:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/listTodayGames?username=" + GameController.Instance.userName + "&game=TC2" + "&time=" + timeObject;
						break;
				case GameUtils.GameType.GameS2W:
				case GameUtils.GameType.GameS2W2:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/listTodayGames?username=" + GameController.Instance.userName + "&game=STW1" + "&time=" + timeObject;
						break;
				case GameUtils.GameType.DOUBLE_CHANCE:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/listTodayGames?username=" + GameController.Instance.userName + "&game=DC1" + "&time=" + timeObject;
						break;
				case GameUtils.GameType.GameJJ1:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/listTodayGames?username=" + GameController.Instance.userName + "&game=JJ1" + "&time=" + timeObject;
						break;
				case GameUtils.GameType.GameJJ2:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/listTodayGames?username=" + GameController.Instance.userName + "&game=JJ2" + "&time=" + timeObject;
						break;
				case GameUtils.GameType.GameJJ3:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/listTodayGames?username=" + GameController.Instance.userName + "&game=JJ3" + "&time=" + timeObject;
						break;
				case GameUtils.GameType.Game16C:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/listTodayGames?username=" + GameController.Instance.userName + "&game=SC1" + "&time=" + timeObject;
						break;
				case GameUtils.GameType.TFC1:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/listTodayGames?username=" + GameController.Instance.userName + "&game=TFC1" + "&time=" + timeObject;
						break;
				case GameUtils.GameType.Game52C:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/listTodayGames?username=" + GameController.Instance.userName + "&game=FC1" + "&time=" + timeObject;
						break;
				case GameUtils.GameType.RT1:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/listTodayGames?username=" + GameController.Instance.userName + "&game=RT1" + "&time=" + timeObject;
						break;
				case GameUtils.GameType.ABC1:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/listTodayGames?username=" + GameController.Instance.userName + "&game=ABC1" + "&time=" + timeObject;
						break;
				case GameUtils.GameType.HR1:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/listTodayGames?username=" + GameController.Instance.userName + "&game=HR1" + "&time=" + timeObject;
						break;
				case GameUtils.GameType.DC_AB1:
						url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/listTodayGames?username=" + GameController.Instance.userName + "&game=AB1" + "&time=" + timeObject;
						break;
				}

				WWW www = new WWW (url);
				StartCoroutine (loadResult (www));
				reportBtn.GetComponent<Image> ().sprite = normalSprite;
				rulesBtn.GetComponent<Image> ().sprite = normalSprite;
				historyBtn.GetComponent<Image> ().sprite = normalSprite;
				resultBtn.GetComponent<Image> ().sprite = pressedSprite;
		}

		/// <summary>
		/// Entry point of the panel for the current game type. Most cases open the history tab and
		/// call OnHistoryPressed, which sets its own sprites afterwards, so where the two overlap
		/// its values are the ones left. Game52C opens the rules tab without any request. HR1,
		/// DC_AB1 and other types with no case change nothing but reportBtn.
		/// </summary>
		public void OnInfoPressed ()
		{
				reportBtn.interactable = true;
				switch (UIManager.Instance.gameType) {
				case GameUtils.GameType.TC1:
				case GameUtils.GameType.TC2:
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						rulesBtn.GetComponent<Image> ().sprite = normalSprite;
						historyBtn.GetComponent<Image> ().sprite = pressedSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						gameObject.SetActive (true);
						TabsActivate (false, false, true, false, false);
						betDetailsTab.SetActive (false);
						detailsBtn.interactable = false;
						OnHistoryPressed ();
						break;
				case GameUtils.GameType.GameS2W:
				case GameUtils.GameType.GameS2W2:
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						rulesBtn.GetComponent<Image> ().sprite = pressedSprite;
						historyBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						gameObject.SetActive (true);
						detailsBtn.interactable = false;
						TabsActivate (false, false, true, false, false);
						betDetailsTab.SetActive (false);
						OnHistoryPressed ();
						break;
				case GameUtils.GameType.DOUBLE_CHANCE:
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						rulesBtn.GetComponent<Image> ().sprite = normalSprite;
						historyBtn.GetComponent<Image> ().sprite = pressedSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						gameObject.SetActive (true);
						detailsBtn.interactable = false;
						TabsActivate (false, false, true, false, false);
						betDetailsTab.SetActive (false);
						OnHistoryPressed ();
						break;
				case GameUtils.GameType.GameJJ1:
				case GameUtils.GameType.Game16C:
				case GameUtils.GameType.GameJJ2:
				case GameUtils.GameType.GameJJ3:
						UIManager.Instance.header.logo.SetActive (false);
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						rulesBtn.GetComponent<Image> ().sprite = pressedSprite;
						historyBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						gameObject.SetActive (true);
						detailsBtn.interactable = false;
						TabsActivate (false, false, true, false, false);
						betDetailsTab.SetActive (false);
						OnHistoryPressed ();
						break;
				case GameUtils.GameType.Game52C:
						UIManager.Instance.header.logo.SetActive (false);
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						rulesBtn.GetComponent<Image> ().sprite = pressedSprite;
						historyBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						gameObject.SetActive (true);
						detailsBtn.interactable = false;
						betDetailsTab.SetActive (false);
						TabsActivate (true, false, false, false, false);
						break;
				case GameUtils.GameType.RT1:
						UIManager.Instance.header.logo.SetActive (false);
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						rulesBtn.GetComponent<Image> ().sprite = pressedSprite;
						historyBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						gameObject.SetActive (true);
						betDetailsTab.SetActive (false);
						OnHistoryPressed ();
						break;
				case GameUtils.GameType.ABC1:
				case GameUtils.GameType.TFC1:
						reportBtn.GetComponent<Image> ().sprite = normalSprite;
						rulesBtn.GetComponent<Image> ().sprite = pressedSprite;
						historyBtn.GetComponent<Image> ().sprite = normalSprite;
						resultBtn.GetComponent<Image> ().sprite = normalSprite;
						gameObject.SetActive (true);
						betDetailsTab.SetActive (false);
						OnHistoryPressed ();
						break;
				}

		}

		/// <summary>
		/// Closes the panel. The S2W variants also play the chips sound; the other listed cases are
		/// empty branches.
		/// </summary>
		public void OnCloseInfoDialog ()
		{

				switch (UIManager.Instance.gameType) {
				case GameUtils.GameType.GameS2W:
				case GameUtils.GameType.GameS2W2:
						AudioManager.Instance.PlayMusic (Music.CHIPS);
						break;
				case GameUtils.GameType.GameJJ1:
				case GameUtils.GameType.GameJJ2:
						break;
				case GameUtils.GameType.Game16C:
				case GameUtils.GameType.Game52C:
						break;
				}
				gameObject.SetActive (false);
		}

		/// <summary>
		/// Shows the bet details for selectedTicket. It clears the old rows and finds the matching
		/// history entry by comparing ticket ids as strings, with the last match winning. It then
		/// sizes the content at 45 units per bet and adds rows for singles, doubles, triples and
		/// group bets in that order, with one position counter running through all four loops. With
		/// no matching entry the tab stays open but empty.
		/// </summary>
		public void DetailsPressed ()
		{
				betDetailsTab.SetActive (true);
				ClearGameHistory (betDetailsConstant);

				GameHistory selectedGame = null;
				foreach (GameHistory g in GameController.Instance.gameHistory) {
						if (g.ticketId.ToString () == selectedTicket) {
								selectedGame = g;
						}
				}
				if (selectedGame == null) {
						return;
				}

				int position = 0;
				Vector2 cellSize = betDetailsConstant.transform.GetComponent<RectTransform> ().sizeDelta;
				List<GameObject> allBets = new List<GameObject> ();
				// size counts every row the four loops below will add.
				int size = selectedGame.BetS.Count + selectedGame.BetD.Count + selectedGame.BetT.Count + selectedGame.GroupBs.Count;

				betDetailsConstant.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (cellSize.x, 45 * size);
				betDetailsConstant.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().localPosition = new Vector3 (0, 0, 0);

				// singles
				foreach (Bets singles in selectedGame.BetS) {
						GameObject row = Instantiate (BetDetailsItem);
						row.transform.SetParent (betDetailsConstant.transform.GetChild (0).GetChild (0), false);
						string betType = string.Empty;
						// The label comes from the seat length, not from the list the bet sits in.
						// loadData sorts bets into lists by that same length, so the two agree for
						// bets it built.
						if (singles.seatNo.Length == 1) {
								betType = "Single : ";
						} else if (singles.seatNo.Length == 2) {
								betType = "Double : ";
						} else if (singles.seatNo.Length == 3) {
								betType = "Triple :";
						}

						row.transform.GetChild (0).GetComponent<Text> ().text = betType + singles.seatNo;
						row.transform.GetChild (1).GetComponent<Text> ().text = singles.chips.ToString ();
						row.transform.GetChild (2).GetComponent<Text> ().text = singles.prize.ToString ();
						row.name = singles.seatNo + "D";
						allBets.Add (row);
						row.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
						// Rows stack downward from 20 units below the top: y = -(position *
						// rowHeight + position * 10 + 20). Example: row height 35 at position 2
						// gives -110. x is fixed at 322.
						row.transform.localPosition = new Vector3 (322, -(position * row.GetComponent<RectTransform> ().sizeDelta.y + position * 10 + 20), 0);

						position++;
				}

				// doubles now
				foreach (Bets doubles in selectedGame.BetD) {
						GameObject row = Instantiate (BetDetailsItem);
						row.transform.SetParent (betDetailsConstant.transform.GetChild (0).GetChild (0), false);
						string betType = string.Empty;
						if (doubles.seatNo.Length == 1) {
								betType = "Single : ";
						} else if (doubles.seatNo.Length == 2) {
								betType = "Double : ";
						} else if (doubles.seatNo.Length == 3) {
								betType = "Triple :";
						}
						row.transform.GetChild (0).GetComponent<Text> ().text = betType + doubles.seatNo;
						row.transform.GetChild (1).GetComponent<Text> ().text = doubles.chips.ToString ();
						row.transform.GetChild (2).GetComponent<Text> ().text = doubles.prize.ToString ();
						row.name = doubles.seatNo + "D";
						allBets.Add (row);
						row.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
						row.transform.localPosition = new Vector3 (322, -(position * row.GetComponent<RectTransform> ().sizeDelta.y + position * 10 + 20), 0);
						position++;
				}

				// now triples
				foreach (Bets triples in selectedGame.BetT) {
						GameObject row = Instantiate (BetDetailsItem);
						row.transform.SetParent (betDetailsConstant.transform.GetChild (0).GetChild (0), false);
						string betType = string.Empty;
						if (triples.seatNo.Length == 1) {
								betType = "Single : ";
						} else if (triples.seatNo.Length == 2) {
								betType = "Double : ";
						} else if (triples.seatNo.Length == 3) {
								betType = "Triple :";
						}
						row.transform.GetChild (0).GetComponent<Text> ().text = betType + triples.seatNo;
						row.transform.GetChild (1).GetComponent<Text> ().text = triples.chips.ToString ();
						row.transform.GetChild (2).GetComponent<Text> ().text = triples.prize.ToString ();
						row.name = triples.seatNo + "D";
						allBets.Add (row);
						row.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
						row.transform.localPosition = new Vector3 (322, -(position * row.GetComponent<RectTransform> ().sizeDelta.y + position * 10 + 20), 0);
						position++;
				}

				// Now Goups
				foreach (GroupBets group in selectedGame.GroupBs) {
						GameObject row = Instantiate (BetDetailsItem);
						row.transform.SetParent (betDetailsConstant.transform.GetChild (0).GetChild (0), false);

						// Group labels are set only for the listed types; for any other type the
						// label keeps the prefab's text.
						switch (UIManager.Instance.gameType) {
						case GameUtils.GameType.TFC1:
						case GameUtils.GameType.GameJJ2:
						case GameUtils.GameType.GameJJ3:
						case GameUtils.GameType.GameJJ1:
						case GameUtils.GameType.Game16C:
								// These card games show the group seat through JJResultProcessTxt,
								// which reads rank and suit from its first two characters.
								row.transform.GetChild (0).GetComponent<Text> ().text = JJResultProcessTxt (group.seatNo);
								break;
						case GameUtils.GameType.RT1:
								// Roulette rows take their label from RouletteGroupsName, keyed by
								// the group id.
								row.transform.GetChild (0).GetComponent<Text> ().text = RouletteGroupsName (group.groupID, group.seatNo);
								break;
						}

						row.transform.GetChild (1).GetComponent<Text> ().text = group.chips.ToString ();
						row.transform.GetChild (2).GetComponent<Text> ().text = group.prize.ToString ();
						row.name = group.seatNo + "D";
						allBets.Add (row);
						row.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
						row.transform.localPosition = new Vector3 (322, -(position * row.GetComponent<RectTransform> ().sizeDelta.y + position * 10 + 20), 0);
						position++;
				}
		}

		/// <summary>
		/// Turns a roulette group bet into its display label. Seat 37 is shown as "00" wherever it
		/// appears. R_GRPC12 and R_GRPR12 pass the seat through unchanged, and the other named
		/// groups map to fixed words. Any other group id is treated as a comma-separated seat list.
		/// Example: "1,37,2" becomes "1,00,2".
		/// </summary>
		private string RouletteGroupsName (string groupID, string seatNo)
		{
				string label = seatNo;

				switch (groupID) {
				case "R_GRP1":
						label = (seatNo == "37") ? "00" : seatNo;
						break;
				case "R_GRPC12":
						label = seatNo;
						break;
				case "R_GRPR12":
						label = seatNo;
						break;
				case "R_GRP1-18":
						label = "1 - 18";
						break;
				case "R_GRP19-36":
						label = "19 - 36";
						break;
				case "R_GRPR":
						label = "RED";
						break;
				case "R_GRPB":
						label = "BLACK";
						break;
				case "R_GRPO":
						label = "ODD";
						break;
				case "R_GRPE":
						label = "EVEN";
						break;
				default:
						string[] seats = seatNo.Split (',');
						for (int i = 0; i < seats.Length; i++) {
								if (seats [i] == "37") {
										seats [i] = "00";
								}
						}
						label = string.Join (",", seats);
						break;
				}
				return label;
		}

		/// <summary>
		/// Sends a PRINTER_CLAIM_TICKET request when the selected ticket is a winner from an
		/// earlier game that is neither claimed nor cancelled. Otherwise the status bar gives the
		/// reason: current spin, no result yet (empty luckyNo), or not claimable. The winner check
		/// runs before the luckyNo check, so the missing-result message appears only for tickets
		/// that fail the winner check.
		/// </summary>
		public void ClaimTicket ()
		{
				if (!string.IsNullOrEmpty (selectedTicket)) {
						GameController gm = GameController.Instance;
						foreach (GameHistory g in gm.gameHistory) {
								if (g.ticketId == int.Parse (selectedTicket)) {
										if (g.gameId != gm.spinID) {
												if (g.winChips > 0 && !g.claimed && !g.cancelled) {
														string ticketId = g.ticketId.ToString ();
														SFSObject data = new SFSObject ();
														data.PutUtfString ("cmd", "claim_ticket");
														// The id goes through text back to a long because
														// the request field is a long while ticketId is
														// compared as an int.
														data.PutLong ("ticket_id", Convert.ToInt64 (ticketId));
														SFSConnect.Instance.SendExtensionRequest ("PRINTER_CLAIM_TICKET", data);
												} else if (g.luckyNo == string.Empty) {
														UIManager.Instance.UpdateStatusMsg (Constants.NO_RESULT);
												} else {
														UIManager.Instance.UpdateStatusMsg (Constants.INVALID_CLAIM);
												}
										} else {
												UIManager.Instance.UpdateStatusMsg (Constants.LAST_SPIN_CANT_CLAIM);
										}
								}
						}
				}
		}

		/// <summary>
		/// Fills gm.allClaimTickets with every loaded winning ticket that is neither claimed nor
		/// cancelled, then sends PRINTER_CLAIM_TODAY_TICKETS with the calendar range. The request
		/// carries only the two dates, not the collected ids. long.Parse throws on a non-numeric
		/// calendar string, and then nothing is sent.
		/// </summary>
		public void AllClaimTicket ()
		{
				GameController gm = GameController.Instance;
				gm.allClaimTickets.Clear ();
				foreach (GameHistory g in gm.gameHistory) {
						if (g.winChips > 0 && !g.claimed && !g.cancelled) {
								gm.allClaimTickets.Add (g.ticketId);
						}
				}

				Debug.Log (gm.allClaimTickets.Count + " all claim length");
				long fromDate = long.Parse (gameHistory0.date);
				long toDate = long.Parse (gameHistory1.date);
				Debug.Log (fromDate + " " + toDate);
				SFSObject data = new SFSObject ();
				data.PutUtfString ("cmd", "claim_today_tickets");
				data.PutLong ("from_date", fromDate);
				data.PutLong ("to_date", toDate);

				SFSConnect.Instance.SendExtensionRequest ("PRINTER_CLAIM_TODAY_TICKETS", data);
		}

		/// <summary>
		/// Reprints the selected ticket through UIManager's print job, but only when printing is
		/// enabled and history is loaded. Each entry with the matching id is passed to CreateData
		/// with PrintType.REPRINT and 0.
		/// </summary>
		public void PrintTicket ()
		{
				if (!string.IsNullOrEmpty (selectedTicket)) {
						if (UIManager.Instance.printTicket && GameController.Instance.gameHistory.Count > 0) {
								foreach (GameHistory g in GameController.Instance.gameHistory) {
										if (g.ticketId == int.Parse (selectedTicket)) {
												UIManager.Instance.printJob.CreateData (g, PrintType.REPRINT, 0);
										}
								}
						}
				}
		}

		/// <summary>
		/// Rebuilds the pay slip from the bets in UIManager.seatBetDict. Each seat key becomes a
		/// slot whose prize is its chip count times the price betPriceMap holds for its key length.
		/// Singles, doubles and triples are then sorted numerically and drawn in their own
		/// sections. Example: key "45" with 3 chips and betPriceMap[2] of 90 gives a slot with
		/// prize 270.
		/// </summary>
		void PreparePayslip ()
		{
				ClearPayslip (singlePaySlipCont);
				ClearPayslip (doublePaySlipCont);
				ClearPayslip (triplePaySlipCont);
				// convert the dictionary into a list of pay slip slot
				LinkedList<PayslipSlot> singleSlots = new LinkedList<PayslipSlot> ();
				LinkedList<PayslipSlot> doubleSlots = new LinkedList<PayslipSlot> ();
				LinkedList<PayslipSlot> tripleSlots = new LinkedList<PayslipSlot> ();

				GameController gameController = GameController.Instance;
				Dictionary<string, int> seatBetDict = UIManager.Instance.seatBetDict;
				foreach (string key in seatBetDict.Keys) {
						int chipCount = seatBetDict [key];
						// betPriceMap must hold an entry for each key length present, or the
						// lookup fails.
						int price = gameController.betPriceMap [key.Length];

						PayslipSlot slot = new PayslipSlot (key, chipCount, chipCount * price);
						// A key longer than three characters gets a slot that is never added to
						// any list.
						switch (key.Length) {
						case 1:
								singleSlots.AddLast (slot);
								break;
						case 2:
								doubleSlots.AddLast (slot);
								break;
						case 3:
								tripleSlots.AddLast (slot);
								break;
						}
				}

				// Convert.ToInt32 orders by numeric value, so "07" sorts as 7; a non-numeric key
				// throws here.
				List<PayslipSlot> singleList = singleSlots.OrderBy (t => Convert.ToInt32 (t.seat)).ToList ();
				List<PayslipSlot> doubleList = doubleSlots.OrderBy (t => Convert.ToInt32 (t.seat)).ToList ();
				List<PayslipSlot> tripleList = tripleSlots.OrderBy (t => Convert.ToInt32 (t.seat)).ToList ();

				PopulatePaySlip (singleList, 1);
				PopulatePaySlip (doubleList, 2);
				PopulatePaySlip (tripleList, 3);

		}

		/// <summary>
		/// Shows the tabs whose flag is true and hides the rest. Unassigned tabs are skipped
		/// because a missing UnityEngine.Object tests false.
		/// </summary>
		void TabsActivate (bool rules, bool payCheck, bool history, bool result, bool report)
		{
				if (rulesTab)
						rulesTab.SetActive (rules);

				if (payCheckTab)
						payCheckTab.SetActive (payCheck);

				if (historyTab)
						historyTab.SetActive (history);

				if (resultTab)
						resultTab.SetActive (result);
				if (reportPanel)
						reportPanel.SetActive (report);
		}

		/// <summary>
		/// Acts only for TC1 and TC2 and does nothing for other types. Destroy takes effect at the
		/// end of the frame, so the children remain in place while the loop enumerates them.
		/// </summary>
		void ClearPayslip (GameObject payslipContainer)
		{
				switch (UIManager.Instance.gameType) {
				case GameUtils.GameType.TC1:
				case GameUtils.GameType.TC2:
						if (payslipContainer) {
								foreach (Transform objects in payslipContainer.transform.GetChild (0).GetChild (0)) {
										Destroy (objects.gameObject);
								}
						}
						break;
				}
		}

		/// <summary>
		/// Rebuilds the result rows from resulthistory: the old rows are destroyed first, then new
		/// ones are created from the list.
		/// </summary>
		void PrepareResultHistory ()
		{
				ClearResultHistory (resultCont);
				PopulateResultHistory (resulthistory);
		}

		/// <summary>
		/// Destroys every row under the content grandchild. The removal happens at the end of the
		/// frame, so new rows added in the same frame sit beside the old ones until then; their
		/// positions are set explicitly, so the old rows do not shift them.
		/// </summary>
		void ClearResultHistory (GameObject resultConstant)
		{
				foreach (Transform objects in resultConstant.transform.GetChild (0).GetChild (0)) {
						Destroy (objects.gameObject);
				}
		}

		/// <summary>
		/// Rebuilds the history rows from the shared GameController list after clearing the old
		/// ones. DetailsPressed reuses ClearGameHistory on its own container.
		/// </summary>
		void PrepareGameHistory ()
		{
				ClearGameHistory (gameHistoryCont);
				GameController gm = GameController.Instance;
				PopulateGameHistory (gm.gameHistory);
		}

		void ClearGameHistory (GameObject gameHistoryContainer)
		{
				foreach (Transform objects in gameHistoryContainer.transform.GetChild (0).GetChild (0)) {
						Destroy (objects.gameObject);
				}
		}

		/// <summary>
		/// Lays one row of slots left to right in the given section: 1 for the single, 2 the double
		/// and 3 the triple container. The content width is 89 per slot, and each slot goes at x =
		/// 20 + counter * slotWidth + counter * 10, y = -50. Example: width 89 and counter 2 give x
		/// = 218. Any other section leaves n null, and the first Find then throws for a non-empty
		/// list.
		/// </summary>
		public void PopulatePaySlip (List<PayslipSlot> payslipSlots, int section)
				//Populates the payslip section
		{
				int counter = 0;
				Vector2 cellSize = new Vector2 (89, 69);

				switch (section) {
				case 1:
						singlePaySlipCont.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (cellSize.x * payslipSlots.Count, cellSize.y);
						break;

				case 2:
						doublePaySlipCont.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (cellSize.x * payslipSlots.Count, cellSize.y);
						break;

				case 3:
						triplePaySlipCont.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (cellSize.x * payslipSlots.Count, cellSize.y);
						break;

				}

				foreach (PayslipSlot slot in payslipSlots) {
						GameObject n = null;
						switch (section) {
						case 1:
								n = Instantiate (paySlipSlotPrefab);
								n.transform.SetParent (singlePaySlipCont.transform.GetChild (0).GetChild (0), false);
								break;

						case 2:
								n = Instantiate (paySlipSlotPrefab);
								n.transform.SetParent (doublePaySlipCont.transform.GetChild (0).GetChild (0), false);
								break;

						case 3:
								n = Instantiate (paySlipSlotPrefab);
								n.transform.SetParent (triplePaySlipCont.transform.GetChild (0).GetChild (0), false);
								break;

						}

						n.transform.Find ("NumberTxt").GetComponent<Text> ().text = slot.seat;
						n.transform.Find ("BetTxt").GetComponent<Text> ().text = slot.chip.ToString ();
						n.transform.Find ("PrizeTxt").GetComponent<Text> ().text = slot.winPrize.ToString ();
						n.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
						n.transform.localPosition = new Vector3 (20 + counter * n.GetComponent<RectTransform> ().sizeDelta.x + counter * 10, -50, 0);
						counter++;
				}
		}

		/// <summary>
		/// Inserts a game tag in the middle of a game id for display. The split point is length / 2
		/// rounded down, so an odd length puts the extra digit after the tag. Example: for TC1,
		/// "123456" becomes "123TC456" and "12345" becomes "12TC345". Types without a case get the
		/// id back unchanged.
		/// </summary>
		string addGameIDSeperator (string gID)
		{
				string gameId = gID;
				switch (UIManager.Instance.gameType) {
				case GameUtils.GameType.TC1:
				case GameUtils.GameType.TC2:
						int idHalf = gameId.Length / 2;
						string idH1 = gameId.Substring (0, idHalf);
						string idH2 = gameId.Substring (idHalf, gameId.Length - idHalf);
						gameId = idH1 + "TC" + idH2;
						break;

				case GameUtils.GameType.DC_AB1:
						idHalf = gameId.Length / 2;
						idH1 = gameId.Substring (0, idHalf);
						idH2 = gameId.Substring (idHalf, gameId.Length - idHalf);
						gameId = idH1 + "AB" + idH2;
						break;

				case GameUtils.GameType.HR1:
						idHalf = gameId.Length / 2;
						idH1 = gameId.Substring (0, idHalf);
						idH2 = gameId.Substring (idHalf, gameId.Length - idHalf);
						gameId = idH1 + "HR" + idH2;
						break;

				case GameUtils.GameType.GameS2W:
				case GameUtils.GameType.GameS2W2:
						idHalf = gameId.Length / 2;
						idH1 = gameId.Substring (0, idHalf);
						idH2 = gameId.Substring (idHalf, gameId.Length - idHalf);
						gameId = idH1 + "SW" + idH2;
						break;

				case GameUtils.GameType.DOUBLE_CHANCE:
						idHalf = gameId.Length / 2;
						idH1 = gameId.Substring (0, idHalf);
						idH2 = gameId.Substring (idHalf, gameId.Length - idHalf);
						gameId = idH1 + "DC" + idH2;
						break;

				case GameUtils.GameType.GameJJ1:
				case GameUtils.GameType.GameJJ2:
				case GameUtils.GameType.GameJJ3:
						idHalf = gameId.Length / 2;
						idH1 = gameId.Substring (0, idHalf);
						idH2 = gameId.Substring (idHalf, gameId.Length - idHalf);
						gameId = idH1 + "JJ" + idH2;
						break;

				case GameUtils.GameType.Game16C:
						idHalf = gameId.Length / 2;
						idH1 = gameId.Substring (0, idHalf);
						idH2 = gameId.Substring (idHalf, gameId.Length - idHalf);
						gameId = idH1 + "SC" + idH2;
						break;
				case GameUtils.GameType.TFC1:
						idHalf = gameId.Length / 2;
						idH1 = gameId.Substring (0, idHalf);
						idH2 = gameId.Substring (idHalf, gameId.Length - idHalf);
						gameId = idH1 + "TFC" + idH2;
						break;

				case GameUtils.GameType.RT1:
						idHalf = gameId.Length / 2;
						idH1 = gameId.Substring (0, idHalf);
						idH2 = gameId.Substring (idHalf, gameId.Length - idHalf);
						gameId = idH1 + "RT" + idH2;
						break;
				}
				return gameId;
		}

		/// <summary>
		/// Running totals for the visible history, reset at the start of each PopulateGameHistory
		/// call. The played and won totals leave out cancelled tickets and tickets of the current
		/// spin.
		/// </summary>
		int playTotal;
		int wonTotal;
		int endPTotal;
		double commTotal;

		/// <summary>
		/// Builds one history row per entry that passes the filter and fills its columns by game
		/// type. Entries of the current spin (gameId equal to spinID) show blank won, end-point and
		/// result columns and add nothing to the totals. Settled entries show winnings, end points
		/// (played minus won), claim state and the result with its bonus suffix. Game types without
		/// a case, such as Game52C, get only ticket id, bet and ticket time filled, and nothing is
		/// totalled.
		/// </summary>
		void PopulateGameHistory (List<GameHistory> gameHistoryList)
				//Populates the game history section
		{
				int counter = 0;
				int endPoint = 0;
				playTotal = 0;
				wonTotal = 0;
				endPTotal = 0;
				commTotal = 0;
				// Empty list: every row action is disabled. Non-empty list: only details is
				// enabled here. Claim and cancel wait for GHClicked, and all-claim is switched on
				// below when an unclaimed winner is met, otherwise keeping its earlier state.
				if (gameHistoryList.Count == 0) {
						allClaimButtonGH.interactable = false;
						claimButtonGH.interactable = false;
						detailsButtonGH.interactable = false;
						cancelButtonGH.interactable = false;
				} else {
						detailsButtonGH.interactable = true;
				}
				Vector2 cellSize = new Vector2 (gameHistoryCont.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().sizeDelta.x, 50);

				Debug.Log ("count: " + gameHistoryList.Count);
				// Content height is 50 * (count + count * 10), that is 550 per entry, so 4 entries
				// give 2200. It is sized for every entry, including those the filter hides.
				gameHistoryCont.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (cellSize.x, cellSize.y * (gameHistoryList.Count + (gameHistoryList.Count * 10)));
				GameController gm = GameController.Instance;
				foreach (GameHistory g in gameHistoryList) {

						// && binds tighter than ||. An entry is shown if it is an uncancelled
						// ticket of the current spin, or an unclaimed, uncancelled winner, or
						// whenever showAllHistory is true, which Start sets.
						if (g.gameId == GameController.Instance.spinID && !g.cancelled || (!g.claimed && !g.cancelled && g.winChips != 0 || showAllHistory)) {
								GameObject n = Instantiate (gameHistoryPrefab);
								n.transform.SetParent (gameHistoryCont.transform.GetChild (0).GetChild (0), false);

								n.transform.Find ("TicketID").GetComponent<Text> ().text = g.ticketId.ToString ();
								n.transform.Find ("BetTxt").GetComponent<Text> ().text = g.playedChips.ToString ();

								switch (UIManager.Instance.gameType) {
								case GameUtils.GameType.TC1:
								case GameUtils.GameType.TC2:
										n.transform.Find ("GameIdTxt").GetComponent<Text> ().text = addGameIDSeperator (g.gameId);

										// Current-spin tickets have no result yet. Won, end-point
										// and result stay blank, and the claim column reads NO
										// only when the ticket was cancelled.
										if (g.gameId == gm.spinID) {
												n.transform.Find ("WonTxt").GetComponent<Text> ().text = string.Empty;

												n.transform.Find ("EndPTxt").GetComponent<Text> ().text = string.Empty;
												if (g.cancelled) {
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
												} else {
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = string.Empty;
												}
												n.transform.Find ("ResultTxt").GetComponent<Text> ().text = string.Empty;
												n.transform.Find ("DrawTimeTxt").GetComponent<Text> ().text = g.DrawTime;
										} else {
												n.transform.Find ("WonTxt").GetComponent<Text> ().text = g.winChips.ToString ();
												if (!g.cancelled) {
														playTotal = playTotal + g.playedChips;
														commTotal = commTotal + g.comm;
														n.transform.Find ("CommTxt").GetComponent<Text> ().text = g.comm.ToString ();
												}
												if (g.winChips > 0 && !g.cancelled) {
														wonTotal = wonTotal + g.winChips;
												}
												if (!g.cancelled) {
														// The end point is played minus won for uncancelled
														// tickets. Example: played 100 and won 30 give 70,
														// which is added to endPTotal; a cancelled ticket
														// shows 0.
														endPoint = g.playedChips - g.winChips;
														endPTotal = endPTotal + endPoint;
														n.transform.Find ("EndPTxt").GetComponent<Text> ().text = endPoint.ToString ();
														if (g.winChips == 0) {
																n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
														} else {
																if (g.claimed) {
																		n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "YES";
																} else {
																		n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
																		// A settled, unclaimed winner makes all-claim
																		// available.
																		allClaimButtonGH.interactable = true;
																}
														}
												} else {
														n.transform.Find ("EndPTxt").GetComponent<Text> ().text = "0";
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
												}
												// The suffix is -N for a bonus of 1, otherwise
												// -<bonus>X when hasBonus is set. Example: luckyNo
												// "5" with bonus 2 shows "5 -2X".
												if (g.bonusSpinVal == 1) {
														n.transform.Find ("ResultTxt").GetComponent<Text> ().text = g.luckyNo + " -N";
												} else {
														if (g.hasBonus)
																n.transform.Find ("ResultTxt").GetComponent<Text> ().text = g.luckyNo + " -" + g.bonusSpinVal + "X";
														else
																n.transform.Find ("ResultTxt").GetComponent<Text> ().text = g.luckyNo + " -N";
												}
												n.transform.Find ("DrawTimeTxt").GetComponent<Text> ().text = g.DrawTime;
										}
										break;

								case GameUtils.GameType.DOUBLE_CHANCE:
								case GameUtils.GameType.DC_AB1:

										// Double-chance types show the game id as it is, without a
										// separator tag.
										n.transform.Find ("GameIdTxt").GetComponent<Text> ().text = g.gameId;
										if (g.gameId == gm.spinID) {
												n.transform.Find ("WonTxt").GetComponent<Text> ().text = string.Empty;

												n.transform.Find ("EndPTxt").GetComponent<Text> ().text = string.Empty;
												if (g.cancelled) {
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
												} else {
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = string.Empty;
												}
												n.transform.Find ("ResultTxt").GetComponent<Text> ().text = string.Empty;
												n.transform.Find ("DrawTimeTxt").GetComponent<Text> ().text = g.DrawTime;
										} else {
												n.transform.Find ("WonTxt").GetComponent<Text> ().text = g.winChips.ToString ();
												if (!g.cancelled) {
														playTotal = playTotal + g.playedChips;
														commTotal = commTotal + g.comm;
														n.transform.Find ("CommTxt").GetComponent<Text> ().text = g.comm.ToString ();
												}
												if (g.winChips > 0 && !g.cancelled) {
														wonTotal = wonTotal + g.winChips;
												}
												if (!g.cancelled) {
														endPoint = g.playedChips - g.winChips;
														endPTotal = endPTotal + endPoint;
														n.transform.Find ("EndPTxt").GetComponent<Text> ().text = endPoint.ToString ();
														if (g.winChips == 0) {
																n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
														} else {
																if (g.claimed) {
																		n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "YES";
																} else {
																		n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
																		allClaimButtonGH.interactable = true;
																}
														}
												} else {
														n.transform.Find ("EndPTxt").GetComponent<Text> ().text = "0";
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
												}
												if (g.bonusSpinVal == 1) {
														n.transform.Find ("ResultTxt").GetComponent<Text> ().text = g.luckyNo + " -N";
												} else {
														if (g.hasBonus)
																n.transform.Find ("ResultTxt").GetComponent<Text> ().text = g.luckyNo + " -" + g.bonusSpinVal + "X";
														else
																n.transform.Find ("ResultTxt").GetComponent<Text> ().text = g.luckyNo + " -N";
												}
												n.transform.Find ("DrawTimeTxt").GetComponent<Text> ().text = g.DrawTime;
										}


										break;

								case GameUtils.GameType.GameS2W:
								case GameUtils.GameType.GameS2W2:
								// S2W and HR1 fill no commission column and leave the draw time
								// blank for the current spin.
								case GameUtils.GameType.HR1:
										n.transform.Find ("GameIdTxt").GetComponent<Text> ().text = g.gameId;
										if (g.gameId == gm.spinID) {
												n.transform.Find ("WonTxt").GetComponent<Text> ().text = string.Empty;
												n.transform.Find ("EndPTxt").GetComponent<Text> ().text = string.Empty;
												if (g.cancelled) {
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
												} else {
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = string.Empty;
												}
												n.transform.Find ("ResultTxt").GetComponent<Text> ().text = string.Empty;
												n.transform.Find ("DrawTimeTxt").GetComponent<Text> ().text = string.Empty;
										} else {
												n.transform.Find ("WonTxt").GetComponent<Text> ().text = g.winChips.ToString ();
												if (!g.cancelled) {
														playTotal = playTotal + g.playedChips;
												}
												if (g.winChips > 0 && !g.cancelled) {
														wonTotal = wonTotal + g.winChips;
												}
												endPoint = g.playedChips - g.winChips;
												endPTotal = endPTotal + endPoint;
												if (!g.cancelled) {
														n.transform.Find ("EndPTxt").GetComponent<Text> ().text = endPoint.ToString ();
														if (g.winChips == 0) {
																n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
														} else {
																if (g.claimed) {
																		n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "YES";
																} else {
																		n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
																		allClaimButtonGH.interactable = true;
																}
														}
												} else {
														n.transform.Find ("EndPTxt").GetComponent<Text> ().text = "0";
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
												}


												if (g.bonusSpinVal == 1) {
														n.transform.Find ("ResultTxt").GetComponent<Text> ().text = g.luckyNo + " -N";
												} else {
														if (g.hasBonus)
																n.transform.Find ("ResultTxt").GetComponent<Text> ().text = g.luckyNo + " -" + g.bonusSpinVal + "X";
														else
																n.transform.Find ("ResultTxt").GetComponent<Text> ().text = g.luckyNo + " -N";
												}
												n.transform.Find ("DrawTimeTxt").GetComponent<Text> ().text = g.DrawTime;
										}


										break;

								case GameUtils.GameType.GameJJ1:
								case GameUtils.GameType.Game16C:
								case GameUtils.GameType.GameJJ2:
								case GameUtils.GameType.GameJJ3:
										n.transform.Find ("GameIdTxt").GetComponent<Text> ().text = g.gameId;
										if (g.gameId == gm.spinID) {
												n.transform.Find ("WonTxt").GetComponent<Text> ().text = string.Empty;

												n.transform.Find ("EndPTxt").GetComponent<Text> ().text = string.Empty;
												if (g.cancelled) {
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
												} else {
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = string.Empty;
												}
												n.transform.Find ("ResultTxt").GetComponent<Text> ().text = string.Empty;
												n.transform.Find ("DrawTimeTxt").GetComponent<Text> ().text = g.DrawTime;
										} else {
												n.transform.Find ("WonTxt").GetComponent<Text> ().text = g.winChips.ToString ();
												if (!g.cancelled) {
														playTotal = playTotal + g.playedChips;
														commTotal = commTotal + g.comm;
														n.transform.Find ("CommTxt").GetComponent<Text> ().text = g.comm.ToString ();
												}
												if (g.winChips > 0 && !g.cancelled) {
														wonTotal = wonTotal + g.winChips;
												}
												if (!g.cancelled) {
														endPoint = g.playedChips - g.winChips;
														endPTotal = endPTotal + endPoint;
														n.transform.Find ("EndPTxt").GetComponent<Text> ().text = endPoint.ToString ();
														if (g.winChips == 0) {
																n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
														} else {
																if (g.claimed) {
																		n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "YES";
																} else {
																		n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
																		allClaimButtonGH.interactable = true;
																}
														}
												} else {
														n.transform.Find ("EndPTxt").GetComponent<Text> ().text = "0";
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
												}


												if (g.bonusSpinVal == 1) {
														// These card games turn the lucky number into a card
														// label through JJResultProcessTxt. Example: for
														// JJ1, "12" becomes QD, so a bonus of 2 shows "QD
														// -2X".
														n.transform.Find ("ResultTxt").GetComponent<Text> ().text = JJResultProcessTxt (g.luckyNo) + " -N";
												} else {
														if (g.hasBonus)
																n.transform.Find ("ResultTxt").GetComponent<Text> ().text = JJResultProcessTxt (g.luckyNo) + " -" + g.bonusSpinVal + "X";
														else
																n.transform.Find ("ResultTxt").GetComponent<Text> ().text = JJResultProcessTxt (g.luckyNo) + " -N";
												}
												n.transform.Find ("DrawTimeTxt").GetComponent<Text> ().text = g.DrawTime;
										}


										break;

								case GameUtils.GameType.ABC1:
										n.transform.Find ("GameIdTxt").GetComponent<Text> ().text = g.gameId;
										if (g.gameId == gm.spinID) {
												n.transform.Find ("WonTxt").GetComponent<Text> ().text = string.Empty;

												n.transform.Find ("EndPTxt").GetComponent<Text> ().text = string.Empty;
												if (g.cancelled) {
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
												} else {
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = string.Empty;
												}
												n.transform.Find ("ResultTxt").GetComponent<Text> ().text = string.Empty;
												n.transform.Find ("DrawTimeTxt").GetComponent<Text> ().text = g.DrawTime;
										} else {
												n.transform.Find ("WonTxt").GetComponent<Text> ().text = g.winChips.ToString ();
												if (!g.cancelled) {
														playTotal = playTotal + g.playedChips;
														commTotal = commTotal + g.comm;
														n.transform.Find ("CommTxt").GetComponent<Text> ().text = g.comm.ToString ();
												}
												if (g.winChips > 0 && !g.cancelled) {
														wonTotal = wonTotal + g.winChips;
												}
												if (!g.cancelled) {
														endPoint = g.playedChips - g.winChips;
														endPTotal = endPTotal + endPoint;
														n.transform.Find ("EndPTxt").GetComponent<Text> ().text = endPoint.ToString ();
														if (g.winChips == 0) {
																n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
														} else {
																if (g.claimed) {
																		n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "YES";
																} else {
																		n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
																		allClaimButtonGH.interactable = true;
																}
														}
												} else {
														n.transform.Find ("EndPTxt").GetComponent<Text> ().text = "0";
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
												}
												if (g.bonusSpinVal == 1) {
														// ABC1 results go through ABCResultProcessTxt, which
														// puts the side word before the card.
														n.transform.Find ("ResultTxt").GetComponent<Text> ().text = ABCResultProcessTxt (g.luckyNo) + " -N";
												} else {
														if (g.hasBonus)
																n.transform.Find ("ResultTxt").GetComponent<Text> ().text = ABCResultProcessTxt (g.luckyNo) + " -" + g.bonusSpinVal + "X";
														else
																n.transform.Find ("ResultTxt").GetComponent<Text> ().text = ABCResultProcessTxt (g.luckyNo) + " -N";
												}
												n.transform.Find ("DrawTimeTxt").GetComponent<Text> ().text = g.DrawTime;
										}


										break;
								case GameUtils.GameType.TFC1:
										n.transform.Find ("GameIdTxt").GetComponent<Text> ().text = g.gameId;
										if (g.gameId == gm.spinID) {
												n.transform.Find ("WonTxt").GetComponent<Text> ().text = string.Empty;

												n.transform.Find ("EndPTxt").GetComponent<Text> ().text = string.Empty;
												if (g.cancelled) {
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
												} else {
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = string.Empty;
												}
												n.transform.Find ("ResultTxt").GetComponent<Text> ().text = string.Empty;
												n.transform.Find ("DrawTimeTxt").GetComponent<Text> ().text = g.DrawTime;
										} else {
												n.transform.Find ("WonTxt").GetComponent<Text> ().text = g.winChips.ToString ();
												if (!g.cancelled) {
														playTotal = playTotal + g.playedChips;
														commTotal = commTotal + g.comm;
														n.transform.Find ("CommTxt").GetComponent<Text> ().text = g.comm.ToString ();
												}
												if (g.winChips > 0 && !g.cancelled) {
														wonTotal = wonTotal + g.winChips;
												}
												if (!g.cancelled) {
														endPoint = g.playedChips - g.winChips;
														endPTotal = endPTotal + endPoint;
														n.transform.Find ("EndPTxt").GetComponent<Text> ().text = endPoint.ToString ();
														if (g.winChips == 0) {
																n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
														} else {
																if (g.claimed) {
																		n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "YES";
																} else {
																		n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
																		allClaimButtonGH.interactable = true;
																}
														}
												} else {
														n.transform.Find ("EndPTxt").GetComponent<Text> ().text = "0";
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
												}
												if (g.bonusSpinVal == 1) {
														n.transform.Find ("ResultTxt").GetComponent<Text> ().text = JJResultProcessTxt (g.luckyNo) + " -N";
												} else {
														if (g.hasBonus)
																n.transform.Find ("ResultTxt").GetComponent<Text> ().text = JJResultProcessTxt (g.luckyNo) + " -" + g.bonusSpinVal + "X";
														else
																n.transform.Find ("ResultTxt").GetComponent<Text> ().text = JJResultProcessTxt (g.luckyNo) + " -N";
												}
												n.transform.Find ("DrawTimeTxt").GetComponent<Text> ().text = g.DrawTime;
										}


										break;

								case GameUtils.GameType.RT1:
										n.transform.Find ("GameIdTxt").GetComponent<Text> ().text = g.gameId;
										if (g.gameId == gm.spinID) {
												n.transform.Find ("WonTxt").GetComponent<Text> ().text = string.Empty;

												n.transform.Find ("EndPTxt").GetComponent<Text> ().text = string.Empty;
												if (g.cancelled) {
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
												} else {
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = string.Empty;
												}
												n.transform.Find ("ResultTxt").GetComponent<Text> ().text = string.Empty;
												n.transform.Find ("DrawTimeTxt").GetComponent<Text> ().text = g.DrawTime;
										} else {
												n.transform.Find ("WonTxt").GetComponent<Text> ().text = g.winChips.ToString ();
												if (!g.cancelled) {
														playTotal = playTotal + g.playedChips;
														commTotal = commTotal + g.comm;
														n.transform.Find ("CommTxt").GetComponent<Text> ().text = g.comm.ToString ();
												}
												if (g.winChips > 0 && !g.cancelled) {
														wonTotal = wonTotal + g.winChips;
												}
												if (!g.cancelled) {
														endPoint = g.playedChips - g.winChips;
														endPTotal = endPTotal + endPoint;
														n.transform.Find ("EndPTxt").GetComponent<Text> ().text = endPoint.ToString ();
														if (g.winChips == 0) {
																n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
														} else {
																if (g.claimed) {
																		n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "YES";
																} else {
																		n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
																		allClaimButtonGH.interactable = true;
																}
														}
												} else {
														n.transform.Find ("EndPTxt").GetComponent<Text> ().text = "0";
														n.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "NO";
												}
												if (g.bonusSpinVal == 1) {
														// Roulette shows lucky number 37 as "00", the same
														// mapping RouletteGroupsName uses.
														n.transform.Find ("ResultTxt").GetComponent<Text> ().text = ((g.luckyNo == "37") ? "00" : g.luckyNo) + " -N";
												} else {
														if (g.hasBonus)
																n.transform.Find ("ResultTxt").GetComponent<Text> ().text = ((g.luckyNo == "37") ? "00" : g.luckyNo) + " -" + g.bonusSpinVal + "X";
														else
																n.transform.Find ("ResultTxt").GetComponent<Text> ().text = ((g.luckyNo == "37") ? "00" : g.luckyNo) + " -N";
												}
												n.transform.Find ("DrawTimeTxt").GetComponent<Text> ().text = g.DrawTime;
										}
										break;
								}
								n.transform.Find ("TicketTimeTxt").GetComponent<Text> ().text = g.ticketTime;

								// Row names end in H. The row's GameHistoryItem gets GHClicked as
								// its callback, which is how a selection reaches selectedTicket.
								n.name = g.ticketId + "H";
								n.GetComponent<GameHistoryItem> ().Init (GHClicked);
								n.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
								// Rows stack downward from the top with 10 units between them: y =
								// -(counter * rowHeight + counter * 10). counter counts only the
								// rows actually created.
								n.transform.localPosition = new Vector3 (0, -(counter * n.GetComponent<RectTransform> ().sizeDelta.y + counter * 10), 0);
								counter++;
						}
				}
				// Totals are written after the loop. On success, gameHistoryloadingPanel is
				// lowered here rather than in loadData.
				playTotalT.text = playTotal.ToString ();
				wonTotalT.text = wonTotal.ToString ();
				endPTotalT.text = endPTotal.ToString ();
				gameHistoryloadingPanel.SetActive (false);
		}

		/// <summary>
		/// Builds one row per result, with 70 units of content height each and the content moved
		/// back to the top. Card games show a sprite from JJResultProcess or ResultProcess52C and
		/// blank the text; other types write the raw result into the Result text.
		/// </summary>
		void PopulateResultHistory (List<ResultHistory> resultHis)
				//Populates the result history section
		{
				int counter = 0;
				Vector2 cellSize = new Vector2 (743, 70);
				resultCont.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (cellSize.x, cellSize.y * resultHis.Count);
				resultCont.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().localPosition = new Vector3 (0, 0, 0);
				foreach (ResultHistory r in resultHis) {
						GameObject n = Instantiate (resultPrefab);
						n.transform.SetParent (resultCont.transform.GetChild (0).GetChild (0), false);
						// r.date is shown as received; its content comes from the spinTime field
						// of the reply.
						n.transform.Find ("Time").GetComponent<Text> ().text = r.date.ToString ();

						switch (UIManager.Instance.gameType) {
						case GameUtils.GameType.GameJJ2:
						case GameUtils.GameType.GameJJ1:
								n.transform.Find ("Result").GetChild (0).GetComponent<Image> ().sprite = JJResultProcess (r.result);
								n.transform.Find ("Result").GetChild (1).GetComponent<Text> ().text = string.Empty;
								break;
						case GameUtils.GameType.Game16C:
								n.transform.Find ("Result").GetChild (0).GetComponent<Image> ().sprite = JJResultProcess (r.result);
								n.transform.Find ("Result").GetChild (1).GetComponent<Text> ().text = string.Empty;
								break;

						case GameUtils.GameType.TFC1:
								n.transform.Find ("Result").GetChild (0).GetComponent<Image> ().sprite = JJResultProcess (r.result);
								n.transform.Find ("Result").GetChild (1).GetComponent<Text> ().text = string.Empty;
								break;

						case GameUtils.GameType.Game52C:
								n.transform.Find ("Result").GetChild (0).GetComponent<Image> ().sprite = ResultProcess52C (r.result);
								n.transform.Find ("Result").GetChild (1).GetComponent<Text> ().text = string.Empty;
								break;


						default:
								n.transform.Find ("Result").GetComponent<Text> ().text = r.result;
								break;
						}

						n.name = counter + "R";
						n.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);

						n.transform.localPosition = new Vector3 (0, -(counter * n.GetComponent<RectTransform> ().sizeDelta.y + counter * 10), 0);
						counter++;
				}
				resultLoadingPanel.SetActive (false);
		}

		/// <summary>
		/// Turns an ABC1 lucky number into "SIDE suitrank". The first digit picks ANDAR (0) or
		/// BAHAR (1) and the second digit the suit. The rest is the rank: 0 is A, 10 to 12 are J, Q
		/// and K, and any other number is shown plus one. Example: "0212" gives "ANDAR DK" and
		/// "114" gives "BAHAR S5". The input must have three or four characters, with digits in the
		/// rank.
		/// </summary>
		string ABCResultProcessTxt (string data)
		{
				string suit = string.Empty;
				string num = string.Empty;
				string afterBefore = string.Empty;
				int side = int.Parse (data.Substring (0, 1));
				string suitCode = data.Substring (1, 1);
				string rankCode = data.Substring (2, 1);
				switch (side) {
				case 0:
						afterBefore = "ANDAR";
						break;
				case 1:
						afterBefore = "BAHAR";
						break;
				}
				// A four-character value carries a two-digit rank, so 10, 11 and 12 can be read.
				if (data.Length == 4)
						rankCode = data.Substring (2, 2);
				switch (suitCode) {
				case "0":
						suit = "H";
						break;
				case "1":
						suit = "S";
						break;

				case "2":
						suit = "D";
						break;

				case "3":
						suit = "C";
						break;
				}

				switch (rankCode) {
				case "0":
						num = "A";
						break;
				case "10": //Jack
						num = "J";
						break;
				case "11": //Queen
						num = "Q";
						break;
				case "12": //King
						num = "K";
						break;
				default:
						num = (int.Parse (rankCode) + 1).ToString ();
						break;
				}
				return afterBefore + " " + suit + string.Empty + num;
		}

		/// <summary>
		/// Turns a card game's lucky number into rank plus suit letter. The first character's rank
		/// mapping depends on the game: JJ1 and JJ2 use J, Q, K; Game16C uses A, J, Q, K; TFC1 uses
		/// A, K, Q, J, 10, 9. The second character gives the suit. Example: TFC1 "41" gives "10S".
		/// Other game types, or unknown codes, leave that part empty.
		/// </summary>
		string JJResultProcessTxt (string data)
		{
				string num = string.Empty;
				string suit = string.Empty;
				switch (UIManager.Instance.gameType) {
				case GameUtils.GameType.GameJJ1:
				case GameUtils.GameType.GameJJ2:
						switch (data.Substring (0, 1)) {
						case "0":
								num = "J";
								break;

						case "1":
								num = "Q";
								break;

						case "2":
								num = "K";
								break;
						}
						break;

				case GameUtils.GameType.Game16C:
						switch (data.Substring (0, 1)) {
						case "0":
								num = "A";
								break;
						case "1":
								num = "J";
								break;

						case "2":
								num = "Q";
								break;

						case "3":
								num = "K";
								break;
						}
						break;
				case GameUtils.GameType.TFC1:
						switch (data.Substring (0, 1)) {
						case "0":
								num = "A";
								break;
						case "1":
								num = "K";
								break;

						case "2":
								num = "Q";
								break;

						case "3":
								num = "J";
								break;
						case "4":
								num = "10";
								break;
						case "5":
								num = "9";
								break;
						}
						break;
				}

				switch (data.Substring (1, 1)) {
				case "0":
						suit = "H";
						break;

				case "1":
						suit = "S";
						break;

				case "2":
						suit = "D";
						break;

				case "3":
						suit = "C";
						break;
				}
				return num + suit;
		}

		/// <summary>
		/// Uses the same rank and suit mapping as JJResultProcessTxt, then finds the sprite in
		/// resultImages whose name equals rank plus suit. If several match, the last one wins; when
		/// none matches, it returns null. Example: Game16C "20" looks for "QH".
		/// </summary>
		Sprite JJResultProcess (string data)
		{
				string num = string.Empty;
				string suit = string.Empty;

				switch (UIManager.Instance.gameType) {
				case GameUtils.GameType.GameJJ1:
				case GameUtils.GameType.GameJJ2:
						switch (data.Substring (0, 1)) {
						case "0":
								num = "J";
								break;

						case "1":
								num = "Q";
								break;

						case "2":
								num = "K";
								break;
						}
						break;

				case GameUtils.GameType.Game16C:
						switch (data.Substring (0, 1)) {
						case "0":
								num = "A";
								break;
						case "1":
								num = "J";
								break;

						case "2":
								num = "Q";
								break;

						case "3":
								num = "K";
								break;
						}
						break;
				case GameUtils.GameType.TFC1:
						switch (data.Substring (0, 1)) {
						case "0":
								num = "A";
								break;
						case "1":
								num = "K";
								break;

						case "2":
								num = "Q";
								break;

						case "3":
								num = "J";
								break;
						case "4":
								num = "10";
								break;
						case "5":
								num = "9";
								break;
						}
						break;
				}

				switch (data.Substring (1, 1)) {
				case "0":
						suit = "H";
						break;

				case "1":
						suit = "S";
						break;

				case "2":
						suit = "D";
						break;

				case "3":
						suit = "C";
						break;
				}

				Sprite sp = null;

				foreach (Sprite s in resultImages) {
						if (s.name == (num + suit)) {
								sp = s;
						}
				}
				return sp;
		}

		/// <summary>
		/// Maps a 52-card lucky number to its sprite. The first digit is the suit and the rest the
		/// rank, where 0 to 12 stand for A, 2 to 10, J, Q, K. Example: "312" looks for "KC" and
		/// "09" for "10H". An unknown code leaves its part empty, so only a sprite with that
		/// partial name could match.
		/// </summary>
		Sprite ResultProcess52C (string data)
		{
				string num = string.Empty;
				string suit = string.Empty;


				string suitCode = data.Substring (0, 1);
				string rankCode = data.Substring (1, 1);
				// Three characters mean a two-digit rank.
				if (data.Length == 3)
						rankCode = data.Substring (1, 2);
				switch (suitCode) {
				case "0":
						suit = "H";
						break;

				case "1":
						suit = "S";
						break;

				case "2":
						suit = "D";
						break;

				case "3":
						suit = "C";
						break;
				}

				switch (rankCode) {
				case "0":
						num = "A";
						break;

				case "1":
						num = "2";
						break;

				case "2":
						num = "3";
						break;

				case "3":
						num = "4";
						break;

				case "4":
						num = "5";
						break;

				case "5":
						num = "6";
						break;

				case "6":
						num = "7";
						break;

				case "7":
						num = "8";
						break;

				case "8":
						num = "9";
						break;

				case "9":
						num = "10";
						break;

				case "10": //Jack
						num = "J";
						break;

				case "11": //Queen
						num = "Q";
						break;

				case "12": //King
						num = "K";
						break;
				}

				Sprite sp = null;

				foreach (Sprite s in resultImages) {
						if (s.name == (num + suit)) {
								sp = s;
						}
				}
				return sp;
		}

		/// <summary>
		/// On destroy, clears the pay slip rows for TC1 and TC2 and the history rows. It reads
		/// UIManager.Instance, so that singleton must still be reachable at this point.
		/// </summary>
		private void OnDestroy ()
		{
				switch (UIManager.Instance.gameType) {
				case GameUtils.GameType.TC1:
				case GameUtils.GameType.TC2:
						ClearPayslip (singlePaySlipCont);
						ClearPayslip (doublePaySlipCont);
						ClearPayslip (triplePaySlipCont);
						break;
				}
				ClearGameHistory (gameHistoryCont);
		}

		/// <summary>
		/// Shows or hides the whole panel without touching the tabs, so it reopens on whichever tab
		/// was last active.
		/// </summary>
		internal void EnablePanel (bool enable)
		{
				gameObject.SetActive (enable);
		}
}

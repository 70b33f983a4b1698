/*
 * Routes server extension responses for a game room into UI updates and keeps the client-side bet,
 * ticket and spin state. Other code reaches the single scene instance through Instance. Awake
 * subscribes to ping results straight away, but extension responses are only handled between
 * AddListener and RemoveListener. OnExtensionResponse reads each command's payload, updates fields
 * such as spinID, nextSpin, ticketID, isBetPlaced and balance, and passes the parsed values to the
 * matching UIManager method. A lag over five seconds, a "stop" command or Disconnect detaches the
 * response handler, and after that responses are ignored until AddListener runs again.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Core;
using UnityEngine;
using UnityEngine.UI;
using Galnevio;
using Random = UnityEngine.Random;

namespace Galnevio
{
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Cached instance behind the Instance property; stays null until the first lookup finds
        /// one.
        /// </summary>
        private static GameController gameController;

        public AudioSource wheelSpinSound;
        public GameObject[] notResBtns;
        public Text HandIDTxt;
        public GameObject alertBox;
        public Text alertMsgTxt;
        /// <summary>
        /// Set once the first ping during a running game has been handled; while it stays true,
        /// OnPingPong ignores every further ping.
        /// </summary>
        internal bool lagProcessed = false;
        

        /* This class Will Handle interactions between Unity and Server */
        public Dictionary<int, int> betPriceMap = new Dictionary<int, int>();
        public List<GameHistory> gameHistory = new List<GameHistory>();

        public List<string> assginedGames = new List<string>();

        public LinkedList<GameUtils.MultiBet> multiBetHistory = new LinkedList<GameUtils.MultiBet>();
        public List<int> allClaimTickets = new List<int>();

        /// <summary>
        /// Set from game_id on both init and reset; the same text also goes to the UI as the game
        /// number.
        /// </summary>
        public string spinID;
        [HideInInspector]
        public string nextSpin;
        [HideInInspector]
        public string nextSpinHis;
        [HideInInspector]
        public string ticketID;

        /// <summary>
        /// Cleared on Start and on reset, and set by bet_saved only when the server returns a
        /// ticket id other than 0.
        /// </summary>
        public bool isBetPlaced = false;
        public bool playerBonus = false;

        /// <summary>
        /// Only bet_saved, claim_ticket and delete write this property. The other cases write a
        /// local variable of the same name inside OnExtensionResponse. A lucky response without a
        /// win falls back to this value.
        /// </summary>
        public int balance { get; set; }

        public string userName { get; set; }

        #region Web service address

        /// <summary>
        /// Built once when the type is initialised, from the host that SFSConnect.Host returns;
        /// baseURLResult is the same prefix without the last path segment.
        /// </summary>
        public static readonly string baseURL = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/gameserver/printerGameResultREST/";
        public static readonly string baseURLResult = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/gameserver/";

        #endregion

        #region Instance declared
        /// <summary>
        /// Finds the GameController in the scene on first access and caches it. Unity's null check
        /// also starts a new search if the cached component was destroyed, and the property returns
        /// null when the scene has none.
        /// </summary>
        public static GameController Instance
        {
            get
            {
                if (!gameController)
                {
                    gameController = FindObjectOfType(typeof(GameController)) as GameController;
                }

                return gameController;
            }
        }
        #endregion

        /// <summary>
        /// Stamped when a spawn request is sent; responceTime is stamped when the init response
        /// arrives.
        /// </summary>
        internal DateTime requesTime;
        internal DateTime responceTime;

        void Awake()
        {
            // The ping subscription is made here and this class never removes it, unlike the
            // extension response handler, which is toggled by AddListener and RemoveListener.
            SFSConnect.Instance.onPingPong += OnPingPong;
        }

        void Start()
        {
            isBetPlaced = false;
            wheelSpinSound.Stop();
        }
        public void AddListener()
        {
            // Until this runs, no extension response reaches OnExtensionResponse; calling it twice
            // adds the handler twice, so each response would be processed twice.
            SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
        }
        public void RemoveListener()
        {
            SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
        }
        /** Lag checker function which gets an int value form SFSConnect.Instance.onPingPong event **/
        public void OnPingPong(int lagValue)
        {
            // Only the first ping while the game timer is running is acted on. lagValue is in
            // milliseconds: 6200 becomes 6.2 seconds and tears the game down, while 2300 becomes
            // 2.3 seconds and reaches the timer rounded up to 3.
            if (UIManager.Instance.gameTime > 0 && !lagProcessed)
            {
                float lag = lagValue / 1000f;
                if (lag > 5)
                {
                    Debug.Log("Lag greater than 5 secs");
                    // The response handler is detached first so that no server message is applied
                    // to a game being cleared. Then game state, coroutines and pending SFSConnect
                    // invokes are stopped, and the player returns to the login and lobby screens
                    // with the retry panel and an alert.
                    RemoveListener();
                    UIManager.Instance.ClearGame();
                    UIManager.Instance.StopGame();
                    StopAllCoroutines();
                    SFSConnect.Instance.CancelInvoke();
                    UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
                    UIManager.Instance.EnableHeader(false);
                    UIManager.Instance.ResetLoginAndLobby(true, false);
                    UIManager.Instance.frontPanel.SetActive(true);
                    UIManager.Instance.retryConPanel.SetActive(true);
                    UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("Unable to connect server...");
                    UIManager.Instance.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
                    UIManager.Instance.alertDialog.SetActive(true);
                }
                else
                {
                    UIManager.Instance.UpdateGameTimer(Mathf.CeilToInt(lag));
                }
                // Set in both branches, so a single ping is measured until lagProcessed is set
                // back to false.
                lagProcessed = true;
            }
        }

        void Update()
        {
        }

        #region Response Handling

        /// <summary>
        /// Dispatches on cmd. Variables declared in one case (balance, inplay, result, spinHistory,
        /// powerSpinMode, powerSpinValue) share the switch block's scope and are reused by later
        /// cases, so a bare balance here is that local, not the property. Any exception raised
        /// while reading a payload or updating the UI is caught and logged, and the rest of that
        /// case is skipped.
        /// </summary>
        void OnExtensionResponse(string cmd, ISFSObject dt)
        {
            try
            {
                Debug.Log("OnExtensionResponse :cmd - " + cmd);
                Debug.Log(dt.GetDump());
                switch (cmd)
                {
                    case "init":

                        // The user id in the payload is resolved to the connected user to get the
                        // display name.
                        int id = dt.GetInt("id");
                        User u = SFSConnect.Instance.GetUserById(id);
                        userName = u.Name;

                        // Local variable, so init hands the balance to the UI without updating the
                        // balance property.
                        int balance = dt.GetInt("balance");
                        int inPlay = dt.GetInt("inPlay");
                        int gameSecs = dt.GetInt("sec");
                        responceTime = System.DateTime.Now;
                        Debug.Log(gameSecs + " game Timer init");
                        string spin_no = dt.GetInt("spin_no").ToString();

                        ISFSArray result = new SFSArray();
                        result = dt.GetSFSArray("result");
                        List<GameUtils.SpinHistory> spinHistory = new List<GameUtils.SpinHistory>();

                        // Each entry becomes a SpinHistory built from the lucky number, the bonus
                        // value and the time text, kept in the order the server sent them.
                        foreach (SFSObject item in result)
                        {
                            string date = item.GetText("time");
                            GameUtils.SpinHistory data = new GameUtils.SpinHistory(item.GetText("lucky_no"), item.GetInt("bonus"), date);
                            spinHistory.Add(data);
                        }

                        string betting_rules = dt.GetText("rules");
                        int single_bet_limit = dt.GetInt("single_bet_limit");
                        int double_bet_limit = dt.GetInt("double_bet_limit");
                        int triple_bet_limit = dt.GetInt("triple_bet_limit");
                        bool powerSpinMode = dt.GetBool("power_spin_mode");
                        // Defaults to 1; power_spin_value is read only when the mode flag is true.
                        int powerSpinValue = 1;
                        if (powerSpinMode)
                            powerSpinValue = dt.GetInt("power_spin_value");

                        Debug.Log("powerSpinMode: " + powerSpinMode);
                        Debug.Log("powerSpinValue: " + powerSpinValue);

                        ISFSArray prizes = dt.GetSFSArray("prize_chips");
                        // A section already in betPriceMap keeps its first prize. Later entries
                        // for the same section, in this or any later init, are ignored, and the
                        // map is not cleared here.
                        if (prizes != null && prizes.Count > 0)
                        {
                            foreach (SFSObject item in prizes)
                            {
                                int prize = item.GetInt("prize");
                                int section = item.GetInt("section");
                                if (!betPriceMap.ContainsKey(section))
                                {
                                    betPriceMap.Add(section, prize);
                                }
                            }
                        }

                        // gNum and spinID both hold game_id as text.
                        string gNum = dt.GetLong("game_id").ToString();
                        bool isSpinStarted = dt.GetBool("started");

                        nextSpin = dt.GetText("next_spin");
                        spinID = dt.GetLong("game_id").ToString();
                        bool autoClaim = dt.GetBool("auto_claim");

                        UIManager.Instance.UpdateInitResponse(userName, balance, inPlay, gNum, gameSecs, betting_rules, single_bet_limit, double_bet_limit, triple_bet_limit, powerSpinMode, powerSpinValue, spinHistory, isSpinStarted, spinID, nextSpin, autoClaim);

                        break;

                    case "timer":

                        break;

                    case "lucky":

                        // A psv above 1 turns power spin mode on: psv 2 gives true, while psv 1 or
                        // 0 gives false.
                        powerSpinValue = dt.GetInt("psv");
                        Debug.Log(powerSpinValue + " psv");

                        if (powerSpinValue > 1)
                            powerSpinMode = true;
                        else
                            powerSpinMode = false;

                        string luckyNumber = dt.GetText("tc");
                        Debug.Log("Lucky Number: " + luckyNumber);

                        bool isWon = false;
                        int totalWinAmt = 0;
                        int singleWin = 0;
                        int doubleWin = 0;
                        int tripleWin = 0;
                        int andarWin = 0;
                        int baharWin = 0;
                        GameUtils.TotalWinAmount twm = new GameUtils.TotalWinAmount();

                        // The win key marks a winning spin, and only then are the per-category
                        // wins and the new balance read. Andar and bahar wins are optional and
                        // stay 0 when absent.
                        if (dt.ContainsKey("win"))
                        {
                            isWon = true;

                            totalWinAmt = dt.GetInt("win");
                            Debug.Log("Win Amount: " + totalWinAmt);

                            singleWin = dt.GetInt("single_bet_won");

                            doubleWin = dt.GetInt("double_bet_won");

                            tripleWin = dt.GetInt("triple_bet_won");

                            twm.singleWin = singleWin;
                            twm.doubleWin = doubleWin;
                            twm.tripleWin = tripleWin;

                            if (dt.ContainsKey("andhar_bet_won"))
                            {
                                andarWin = dt.GetInt("andhar_bet_won");
                                twm.andarWin = andarWin;
                            }

                            if (dt.ContainsKey("bahar_bet_won"))
                            {
                                baharWin = dt.GetInt("bahar_bet_won");
                                twm.baharWin = baharWin;
                            }

                            balance = dt.GetInt("balance");
                        }
                        else
                        {
                            balance = this.balance; // Retain balance from betting ack
                        }

                        // Read here as an int, while init and reset read game_id as a long.
                        string gid = dt.GetInt("gid").ToString();

                        result = dt.GetSFSArray("lucky_nos");
                        spinHistory = new List<GameUtils.SpinHistory>();

                        foreach (SFSObject item in result)
                        {
                            string date = item.GetText("time");
                            GameUtils.SpinHistory data = new GameUtils.SpinHistory(item.GetText("lucky_no"), item.GetInt("bonus"), date);
                            spinHistory.Add(data);
                        }

                        // When present, the bet key is passed to the UI as the player's bonus
                        // round value; otherwise 0 is passed.
                        int playerBonusRound = 0;
                        if (dt.ContainsKey("bet"))
                        {
                            playerBonusRound = dt.GetInt("bet");
                        }

                        UIManager.Instance.UpdateLuckyResponse(luckyNumber, isWon, playerBonusRound, totalWinAmt, twm, spinHistory, balance, gid, powerSpinMode, powerSpinValue);

                        break;

                    case "betting":

                        // The betting, double, clear, reBet, clrsb, betarr, clrmb, randomBet and
                        // bet cases pass the server's balance and in-play totals straight to the
                        // UI without storing them on this object.
                        balance = dt.GetInt("balance");
                        int inplay = dt.GetInt("inplay");

                        UIManager.Instance.UpdateBettingResponse(dt, balance, inplay);

                        break;

                    case "double":

                        ISFSArray seats = dt.GetSFSArray("seats");

                        balance = dt.GetInt("balance");
                        inplay = dt.GetInt("inplay");

                        UIManager.Instance.UpdateDoubleResponse(balance, inplay, seats);

                        break;

                    case "clear":

                        balance = dt.GetInt("balance");
                        inplay = dt.GetInt("inplay");

                        UIManager.Instance.UpdateClearResponse(balance, inplay);

                        break;

                    case "stop":

                        // Coroutines, SFSConnect invokes and the response handler are all stopped
                        // before the UI reacts, so no later response for this room is handled
                        // until AddListener runs again.
                        StopAllCoroutines();

                        SFSConnect.Instance.CancelInvoke();

                        RemoveListener();
                        UIManager.Instance.UpdateStopResponse();

                        break;

                    case "bonus":

                        break;

                    case "bet_not_saved":
                        balance = dt.GetInt("balance");
                        UIManager.Instance.UpdateBetNotSavedResponse(balance);
                        break;

                    case "reset":

                        bool powerSpinModeR = false;
                        int powerSpinValueR = 1;
                        string betting_rulesR = dt.GetText("rules");
                        int single_bet_limitR = dt.GetInt("single_bet_limit");
                        int double_bet_limitR = dt.GetInt("double_bet_limit");
                        int triple_bet_limitR = dt.GetInt("triple_bet_limit");

                        // A new spin starts with no placed bet, and spinID and nextSpin take the
                        // new game's values.
                        isBetPlaced = false;

                        string spin_noR = dt.GetInt("spin_no").ToString();
                        int gameSecsR = dt.GetInt("sec");

                        string gNumR = dt.GetLong("game_id").ToString();
                        spinID = dt.GetLong("game_id").ToString();

                        nextSpin = dt.GetText("next_spin");

                        Debug.Log(spinID + " new spin id");

                        UIManager.Instance.UpdateResetResponse(new GameUtils.ResetData(spin_noR, gameSecsR, gNumR, nextSpin, string.Empty));

                        break;

                    case "history":

                        break;

                    case "max":

                        break;

                    case "bet_saved":

                        // Builds a GameHistory entry for the saved ticket from bet_data, whose
                        // game_id is read as an int.
                        SFSObject betData = (SFSObject)dt.GetSFSObject("bet_data");

                        string gameIdNum = betData.GetInt("game_id").ToString();
                        // Splits the id in half and inserts a game-type tag. For 123456, len is 3,
                        // giving 123 and 456, so TC1 yields 123TC456. For the odd-length 12345,
                        // len is 2 and the result is 12TC345. Game types not listed keep the plain
                        // number.
                        int len = gameIdNum.Length / 2;
                        string first = gameIdNum.Substring(0, len);
                        string secs = gameIdNum.Substring(len, gameIdNum.Length - len);


                        switch (UIManager.Instance.gameType)
                        {
                            case GameUtils.GameType.TC1:
                            case GameUtils.GameType.TC2:
                                gameIdNum = first + "TC" + secs;
                                break;
                            case GameUtils.GameType.DOUBLE_CHANCE:
                                gameIdNum = first + "DC" + secs;
                                break;
                            case GameUtils.GameType.GameS2W:
                            case GameUtils.GameType.GameS2W2:
                                gameIdNum = first + "SW" + secs;
                                break;
                            case GameUtils.GameType.GameJJ1:
                            case GameUtils.GameType.GameJJ2:
                            case GameUtils.GameType.GameJJ3:
                                gameIdNum = first + "JJ" + secs;
                                break;
                            case GameUtils.GameType.Game16C:
                                gameIdNum = first + "SC" + secs;
                                break;
                            case GameUtils.GameType.Game52C:
                                gameIdNum = first + "FC" + secs;
                                break;
                            case GameUtils.GameType.RT1:
                                gameIdNum = first + "RT" + secs;
                                break;
                            case GameUtils.GameType.ABC1:
                                gameIdNum = first + "ABC" + secs;
                                break;
                            case GameUtils.GameType.TFC1:
                                gameIdNum = first + "TFC"+ secs;
                                break;
                        }
                        long ticketId = betData.GetLong("ticket_id");
                        string next_spin = betData.GetText("next_spin");
                        string ticket_time = betData.GetText("ticket_time");
                        Debug.Log(ticket_time + "  ticket time");
                        int amount = 0;

                        SFSArray seats1 = (SFSArray)betData.GetSFSArray("seats");
                        List<Bets> single_bets = new List<Bets>();
                        List<Bets> double_bets = new List<Bets>();
                        List<Bets> triple_bets = new List<Bets>();
                        List<GroupBets> dataList = new List<GroupBets>();
                        foreach (SFSObject seat in seats1)
                        {
                            string seatnum = seat.GetText("seat");
                            // Chips arrive as a float and are truncated, so 12.9 becomes 12. Every
                            // seat adds to amount, even one that ends up in none of the lists
                            // below.
                            int betAmt = (int)seat.GetFloat("chips");
                            string groupId = seat.GetText("groupId");

                            amount = amount + betAmt;

                            // Grouped game types keep each seat with its group id. All others are
                            // sorted by the length of the seat label: "7" is a single, "45" a
                            // double and "123" a triple, and longer labels go into no list.
                            switch (UIManager.Instance.gameType)
                            {
                                case GameUtils.GameType.Game16C:
                                case GameUtils.GameType.GameJJ1:
                                case GameUtils.GameType.GameJJ2:
                                case GameUtils.GameType.GameJJ3:
                                case GameUtils.GameType.TFC1:
                                case GameUtils.GameType.Game52C:
                                case GameUtils.GameType.RT1:
                                    GroupBets group = new GroupBets(groupId, seatnum, betAmt, 0);
                                    dataList.Add(group);
                                    break;
                                default:
                                    Bets bet = new Bets(seatnum, betAmt, 0);

                                    switch (seatnum.Length)
                                    {
                                        case 1:
                                            single_bets.Add(bet);
                                            break;
                                        case 2:
                                            double_bets.Add(bet);
                                            break;
                                        case 3:
										        triple_bets.Add (bet);
										break;

                                    }
                                    break;
                            }
                        }
                        GameHistory history = new GameHistory(gameIdNum, amount, 0, false, (int)ticketId, single_bets, double_bets, triple_bets, string.Empty, 0,next_spin, ticket_time, false, 0,dataList, true);

                        // A ticket id of 0 means no bet was stored, so isBetPlaced keeps its
                        // previous value.
                        ticketID = dt.GetLong("ticket_id").ToString();
                        if (ticketID != "0")
                        {
                            isBetPlaced = true;
                        }
                        // Unlike most cases, this writes the property itself, so a later lucky
                        // response without a win reports this balance.
                        this.balance = (int)dt.GetLong("balance");
                        nextSpinHis = dt.GetText("next_spin");
                        UIManager.Instance.UpdateBetSavedResponse(history, this.balance, ticketID, nextSpinHis);

                        break;



                    case "claim_ticket":

                        ticketID = dt.GetLong("ticket_id").ToString();

                        // Ticket ids 0 and 1 leave the stored balance unchanged, and any other id
                        // takes the server balance; the UI is called in every case with ticketID
                        // and the stored balance.
                        if (dt.GetLong("ticket_id").ToString() != "0" && dt.GetLong("ticket_id").ToString() != "1")
                        {
                            this.balance = (int)dt.GetLong("balance");
                        }
                        UIManager.Instance.UpdateClaimTicketResponse(ticketID, this.balance);
                        break;

                    case "auto_claim":

                        bool autoClaim1 = dt.GetBool("auto_claim");
                        UIManager.Instance.UpdateAutoClaimResponse(autoClaim1);
                        break;

                    case "claim_today_tickets":

                        balance = (int)dt.GetLong("balance");
                        Debug.Log(balance);
                        UIManager.Instance.UpdateClaimTodayTicketResponse(balance);
                        break;

                    case "delete":

                        string ticketIDD = dt.GetLong("ticket_id").ToString();

                        // Only a non-zero ticket id replaces the stored balance.
                        if (dt.GetLong("ticket_id").ToString() != "0")
                        {
                            this.balance = (int)dt.GetLong("balance");
                        }
                        UIManager.Instance.UpdateDeleteResponse(ticketIDD, this.balance);
                        break;

                    case "reBet":

                        ISFSArray reBets = dt.GetSFSArray("seats");
                        balance = dt.GetInt("balance");
                        inplay = dt.GetInt("inplay");

                        UIManager.Instance.UpdateRebetResponse(reBets, balance, inplay);
                        break;

                    case "clrsb":

                        balance = dt.GetInt("balance");
                        string seatNo = dt.GetText("seatno");
                        int betAmts = dt.GetInt("bet");
                        inplay = dt.GetInt("inplay");

                        UIManager.Instance.UpdateClrSbResponse(balance, seatNo, betAmts, inplay);
                        break;

                    case "betarr":

                        ISFSArray betArrs = dt.GetSFSArray("bets");
                        inplay = dt.GetInt("inplay");
                        balance = dt.GetInt("balance");

                        UIManager.Instance.UpdateBetArrResponse(betArrs, inplay, balance);
                        break;

                    case "clrmb":

                        ISFSArray clrmbs = dt.GetSFSArray("bets");
                        balance = dt.GetInt("balance");
                        inplay = dt.GetInt("inplay");

                        UIManager.Instance.UpdateClrMbResponse(clrmbs, balance, inplay);
                        break;
                    case "randomBet":

                        ISFSArray randomBet = dt.GetSFSArray("bets");
                        balance = dt.GetInt("balance");
                        inplay = dt.GetInt("inplay");

                        UIManager.Instance.UpdateRandomBetResponse(randomBet, balance, inplay);
                        break;

                    case "paySlip":

                        break;

                    case "bet":

                        balance = dt.GetInt("balance");
                        inplay = dt.GetInt("inplay");

                        UIManager.Instance.UpdateBetResponse(balance, inplay);
                        break;

                    case "bet_error":

                        UIManager.Instance.UpdateBetErrorResponse();

                        break;

                    case "stop_betting":

                        UIManager.Instance.UpdateStopBettingResponse();

                        break;
                }
            }
            catch (Exception e)
            {
                Debug.Log("Exception handling response: " + e.Message + " >>> " + e.StackTrace);
            }
        }

        void revertUISelectionSystem(string seatNo)
        {
        }


        private void HandleHistory(ISFSObject dt)
        {

        }

        public void SendHistoryRequest()
        {
            HandleHistory(null);
        }

        public void SendPaySlipRequest()
        {
        }

        /** Send Spawn Request to server **/
        public void SendSpawnRequest()
        {
            // Records the request time before sending; the init response later stamps
            // responceTime.
            requesTime = System.DateTime.Now;

            Debug.Log("spawn req " +requesTime + " : reques time");
            SFSObject obj = new SFSObject();
            obj.PutUtfString("cmd", "spawnMe");
            // The reply comes back through OnExtensionResponse only if AddListener has been
            // called.
            SFSConnect.Instance.SendExtensionRequest("PRINTER_SPAWN_ME", obj);
        }

        public void UIUpdate(ISFSObject dt)
        {
        }
        #endregion

        private void OnUserLeaveRoom(BaseEvent evt)
        {
            Debug.Log("OnUserLeaveRoom");
        }



        public void Disconnect()
        {
            Debug.Log("player ------------ Disconnect");
            // The response handler is detached before SFSConnect's quit handler shuts the
            // connection down.
            RemoveListener();
            SFSConnect.Instance.OnApplicationQuit();
        }


        void OnApplicationQuit()
        {
            // Unity calls this on quit, and it forwards to the same SFSConnect handler that
            // Disconnect uses.
            SFSConnect.Instance.OnApplicationQuit();
        }
    }
}

using System;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

namespace Galnevio
{
    /// <summary>
    /// The client's one SmartFox connection: connects and logs in, joins game rooms, sends
    /// extension requests to the joined room and hands the server's events on to the UI.
    /// Events are handled on the main thread, from Update.
    /// </summary>
    public class SFSConnect : MonoBehaviour
    {
        private static SFSConnect sfsConnect;

        /// <summary>
        /// The game server the client is built for; GAME_SERVER_HOST replaces it (see Host).
        /// </summary>
        public const string ServerAddress = "203.0.113.10";
        public int port = 9933;
        public string zone = "GameZone";

        public event Action<string, ISFSObject> onExtensionResponse;
        public event Action<int> onPingPong;

        private SmartFox sfs;
        private string userName;
        private string password;

        /// <summary>
        /// The connection object. While the app quits and the scene's SFSConnect is already
        /// destroyed, the last one keeps answering (as its managed object does in Unity), so
        /// OnDisable/OnDestroy handlers can still detach from its events.
        /// </summary>
        public static SFSConnect Instance
        {
            get
            {
                if (!sfsConnect)
                {
                    SFSConnect found = FindObjectOfType(typeof(SFSConnect)) as SFSConnect;
                    if (found)
                    {
                        sfsConnect = found;
                    }
                }

                return sfsConnect;
            }
        }

        /// <summary>
        /// The server address to use for an address named in the code: the environment variable
        /// GAME_SERVER_HOST when it is set, otherwise the named address.
        /// </summary>
        public static string Host(string namedHost)
        {
            string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
            return string.IsNullOrEmpty(host) ? namedHost : host;
        }

        void Awake()
        {
            sfsConnect = this;
        }

        void Update()
        {
            if (sfs != null)
            {
                sfs.ProcessEvents();
            }
        }

        /// <summary>
        /// Opens a new connection and logs in with these credentials once it is up. Any earlier
        /// connection is closed first, so every login starts a fresh session.
        /// </summary>
        public void Connect(string userName, string password)
        {
            this.userName = userName;
            this.password = password;

            CloseConnection();
            sfs = new SmartFox();
            sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
            sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
            sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
            sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
            sfs.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
            sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
            sfs.AddEventListener(SFSEvent.PING_PONG, OnPingPong);

            Debug.Log("Connecting to " + Host(ServerAddress) + ":" + port);
            sfs.Connect(Host(ServerAddress), port);
        }

        public void Login()
        {
            sfs.Send(new LoginRequest(userName, password, zone));
        }

        public void JoinRoom(string roomName)
        {
            sfs.Send(new JoinRoomRequest(roomName));
        }

        /// <summary>
        /// Sends an extension request to the room joined last.
        /// </summary>
        public void SendExtensionRequest(string cmd, ISFSObject data)
        {
            sfs.Send(new ExtensionRequest(cmd, data, sfs.LastJoinedRoom));
        }

        public User GetUserById(int id)
        {
            return sfs.UserManager.GetUserById(id);
        }

        /// <summary>
        /// Asks the server to keep this session alive; sent every time betting stops.
        /// </summary>
        public void SendNeverExpireSessionRequest()
        {
            SFSObject obj = new SFSObject();
            obj.PutUtfString("cmd", "never_expire_session");
            SendExtensionRequest("NEVER_EXPIRE_SESSION", obj);
        }

        public void OnApplicationQuit()
        {
            CloseConnection();
        }

        /// <summary>
        /// Drops the listeners before disconnecting, so a wanted disconnect is not reported as
        /// a lost connection.
        /// </summary>
        private void CloseConnection()
        {
            if (sfs != null)
            {
                sfs.RemoveAllEventListeners();
                if (sfs.IsConnected)
                {
                    sfs.Disconnect();
                }
                sfs = null;
            }
        }

        #region SmartFox events

        private void OnConnection(BaseEvent evt)
        {
            if ((bool)evt.Params["success"])
            {
                Debug.Log("Connected");
                Login();
            }
            else
            {
                Debug.Log("Connection failed");
                StopLoginLoader();
                UIManager.Instance.ShowAlertDialog("Unable to connect server...");
            }
        }

        /// <summary>
        /// Back to login with the "Unable to connect server..." alert, as the server's stop
        /// command does in GameController.
        /// </summary>
        private void OnConnectionLost(BaseEvent evt)
        {
            Debug.Log("Connection lost: " + evt.Params["reason"]);
            try
            {
                GameController.Instance.StopAllCoroutines();
                CancelInvoke();
                GameController.Instance.RemoveListener();
                UIManager.Instance.UpdateStopResponse();
            }
            catch (Exception e)
            {
                Debug.Log("Exception handling connection lost: " + e.Message + " >>> " + e.StackTrace);
            }
        }

        /// <summary>
        /// The login data carries the balance and the games assigned to this user.
        /// </summary>
        private void OnLogin(BaseEvent evt)
        {
            User user = (User)evt.Params["user"];
            ISFSObject data = (ISFSObject)evt.Params["data"];
            Debug.Log("Logged in as " + user.Name);

            GameController controller = GameController.Instance;
            controller.userName = user.Name;
            controller.balance = data.GetInt("balance");
            controller.assginedGames.Clear();
            ISFSArray games = data.GetSFSArray("games");
            for (int i = 0; i < games.Size(); i++)
            {
                controller.assginedGames.Add(games.GetUtfString(i));
            }

            if (UIManager.Instance.rememberMe)
            {
                UIManager.Instance.SaveUser();
            }
            StopLoginLoader();
            UIManager.Instance.UpdateUserName(controller.userName.ToUpper());
            UIManager.Instance.UpdatePlayerBalance(controller.balance);
            UIManager.Instance.lobby.GetComponent<LobbyCS>().OnLobbyJoined();

            sfs.EnableLagMonitor(true, 4, 10);
        }

        private void OnLoginError(BaseEvent evt)
        {
            string reason = (string)evt.Params["errorMessage"];
            Debug.Log("Login failed: " + reason);
            StopLoginLoader();
            UIManager.Instance.ShowAlertDialog(reason);
        }

        private void OnRoomJoin(BaseEvent evt)
        {
            Room room = (Room)evt.Params["room"];
            Debug.Log("Joined room " + room.Name);

            GameUtils.GameType gameType;
            switch (room.Name)
            {
                case "TC1":
                    gameType = GameUtils.GameType.TC1;
                    break;
                case "TC2":
                    gameType = GameUtils.GameType.TC2;
                    break;
                case "STW1":
                    gameType = GameUtils.GameType.GameS2W;
                    break;
                case "STW2":
                    gameType = GameUtils.GameType.GameS2W2;
                    break;
                case "DC1":
                    gameType = GameUtils.GameType.DOUBLE_CHANCE;
                    break;
                case "JJ1":
                    gameType = GameUtils.GameType.GameJJ1;
                    break;
                case "JJ2":
                    gameType = GameUtils.GameType.GameJJ2;
                    break;
                case "JJ3":
                    gameType = GameUtils.GameType.GameJJ3;
                    break;
                case "SC1":
                    gameType = GameUtils.GameType.Game16C;
                    break;
                case "FC1":
                    gameType = GameUtils.GameType.Game52C;
                    break;
                case "RT1":
                    gameType = GameUtils.GameType.RT1;
                    break;
                case "ABC1":
                    gameType = GameUtils.GameType.ABC1;
                    break;
                case "TFC1":
                    gameType = GameUtils.GameType.TFC1;
                    break;
                case "HR1":
                    gameType = GameUtils.GameType.HR1;
                    break;
                case "AB1":
                    gameType = GameUtils.GameType.DC_AB1;
                    break;
                default:
                    Debug.Log("No game for room " + room.Name);
                    return;
            }
            UIManager.Instance.SwitchGame(gameType, room.Name);
        }

        private void OnRoomJoinError(BaseEvent evt)
        {
            Debug.Log("room join failed " + evt.Params["errorMessage"]);
            UIManager.Instance.ShowAlertDialog("You are not authorized to join this room...");
        }

        private void OnExtensionResponse(BaseEvent evt)
        {
            string cmd = (string)evt.Params["cmd"];
            ISFSObject data = (ISFSObject)evt.Params["params"];
            if (onExtensionResponse != null)
            {
                onExtensionResponse(cmd, data);
            }
        }

        private void OnPingPong(BaseEvent evt)
        {
            int lagValue = (int)evt.Params["lagValue"];
            if (onPingPong != null)
            {
                onPingPong(lagValue);
            }
        }

        #endregion

        private void StopLoginLoader()
        {
            UIManager.Instance.login.GetComponent<Login>().StopLoaderAnim();
        }
    }
}

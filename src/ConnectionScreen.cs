/*
 * Drives the multiplayer connect sequence for the shared SmartFox connection: TCP connect,
 * anonymous zone login, a version and store check through a server extension, UDP setup, room
 * join, and finally the switch to the multiplayer scene. Each step starts from the previous step's
 * callback, and every callback first checks `abort` so a cancel from the UI tears the connection
 * down at whatever step it has reached. UDP setup and the room join are sent back to back, and
 * their replies can arrive in either order. `udpInit` and `waitingForUDP` ensure that whichever
 * reply arrives second calls FinalizeConnection.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ConnectionScreen : MonoBehaviour
{
    /// <summary>
    /// Sent to the server as "VERSION" during validation; a reply with error code 1 shows the
    /// update-required popup.
    /// </summary>
    public string version;
    [Header("REFERENCES")]
    public PackagesManager packagesManager;
    public GameUi_Manager gameUi_Manager;
    public InputField input;

    [Header("MULTIPLAYER")]
    public ServerRegion region = ServerRegion.EU;

    [Header("SERVER DEBUG")]
    public bool isTestServer;
    /// <summary>
    /// When set, OnValidated joins "TestRoom" directly instead of searching the "default" group for
    /// a free room.
    /// </summary>
    public bool isTestRoom;
    /// <summary>
    /// Takes precedence over `isTestServer` in both Connect and OnValidated.
    /// </summary>
    public bool isLocal;

    private SmartFox sfs;                         //connection object
    /// <summary>
    /// Holds the login event until OnValidated reads the user from it, and is then replaced by the
    /// room join event that FinalizeConnection reads.
    /// </summary>
    private BaseEvent baseEvent;                  //used to get data from the callbacks

    /// <summary>
    /// Checked at the top of the connect, login, validation, join and UDP callbacks, so a pending
    /// reply after Abort disconnects instead of continuing.
    /// </summary>
    public bool abort;
    
    /// <summary>
    /// Becomes true when the UDP init reply succeeds, so a later room join can finalize
    /// immediately.
    /// </summary>
    private bool udpInit;
    /// <summary>
    /// Becomes true when the room join arrives before UDP is ready, so OnUDPInit knows to finalize.
    /// </summary>
    private bool waitingForUDP;

    private string username = string.Empty;
    private string zoneName = "Diep";

    #region METHODS

    void Update()
    {
        // With ThreadSafeMode on, the SmartFox client queues its events, and they only reach the
        // listeners here on the Unity main thread.
        if (sfs != null)
            sfs.ProcessEvents();
    }

    private void OnApplicationQuit()
    {
        NetworkUtils.Disconnect();
    }

    /// <summary>
    /// START. Initialize the connection object and subscribe for all the needed callbacks
    /// </summary>
    private void Init()
    {
        // Reset here because each Connect builds a fresh connection; stale flags from an aborted
        // attempt would otherwise finalize too early.
        udpInit = false;
        waitingForUDP = false;

        username = input.text;

        // An empty input field falls back to a default name, and that default is also saved as the
        // player's name.
        if (username == string.Empty)
            username = "War.io";

        PlayerPrefs_Saves.SavePlayer_Name(username);
        PlayerPrefs.Save();
        NetworkUtils.localPlayerName = username;

        // A new client is created on every Connect and published through NetworkUtils so later
        // scenes use the same connection.
        sfs = new SmartFox();
        NetworkUtils.connection = sfs;

        sfs.ThreadSafeMode = true;

        sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
        sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
        sfs.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnJoinRoomError);
        sfs.AddEventListener(SFSEvent.UDP_INIT, OnUDPInit);
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponce);
    }

    /// <summary>
    /// START. Connect to the server.
    /// </summary>
    public void Connect()
    {
        abort = false;
        DisplayConnectingPopUp();

        //INIT ENGINE
        Init();


        //CONNECT TO ENGINE
        if(isLocal)
        {
            // The local server wins over the test server, and both win over the region choice.
            sfs.Connect(ServerInfo.SERVER_LOCAL.Host_TCP, ServerInfo.SERVER_LOCAL.Port_TCP);
        }
        else if(isTestServer)
        {
            sfs.Connect(ServerInfo.SERVER_TEST.Host_TCP, ServerInfo.SERVER_TEST.Port_TCP);
        }
        else
        {
            if (region == ServerRegion.EU)
                sfs.Connect(ServerInfo.SERVER_EU.Host_TCP, ServerInfo.SERVER_EU.Port_TCP);
            else if (region == ServerRegion.USA)
                sfs.Connect(ServerInfo.SERVER_USA.Host_TCP, ServerInfo.SERVER_USA.Port_TCP);
        }
    }

    /// <summary>
    /// Abort the connection to Multiplayer Scene
    /// </summary>
    public void Abort()
    {
        // The flag is set before disconnecting so that any callback still queued for this attempt
        // stops at its abort check.
        abort = true;
        Disconnect();
    }

    private void Disconnect()
    {
        //DISCONNECT FROM ENGINE
        
        if (sfs != null) 
            sfs.Disconnect();

        udpInit = false;
        waitingForUDP = false;
    }

    private void OnExtensionResponce(BaseEvent e)
    {
        string cmd = (string)e.Params["cmd"];
        SFSObject dataObj = (SFSObject)e.Params["params"];

        if (cmd == "SERVER.ALLOW.CONNECTION")
        {
            // Error code -1 means the client may proceed, 0 shows the server-down popup, and 1
            // shows the update-required popup.
            int errorCode = dataObj.GetInt("ERROR.CODE");

            if (errorCode == -1)
            {
                OnValidated();
            }
            else
            {
                if(errorCode == 0)
                {
                    DisplayServerDownPopUp();
                    NetworkUtils.Disconnect();
                }
                else if(errorCode == 1)
                {
                    DisplayUpdateRequiredPopUp();
                    NetworkUtils.Disconnect();
                }
            }
        }
    }

    private void OnConnection(BaseEvent e)
    {
        if (abort)
        {
            Disconnect();
            return;
        }

        if ((bool)e.Params["success"])
        {
            //CONNECT TO ZONE
            sfs.Send(new LoginRequest(string.Empty, string.Empty, zoneName)); //loginName, password, zoneName
        }
        else
        {
            //DISCONNECT FROM ENGINE
            DisplayUnknownErrorPopUp(1);
            NetworkUtils.Disconnect();
            DebugCanvas.Log("OnConnection FAIL");
        }
    }

    private void OnLogin(BaseEvent e)
    {
        if (abort)
        {
            Disconnect();
            return;
        }

        // Maps the configured store to the string the server expects, with "google" used when no
        // branch matches.
        string deviceStore = "google";
        

        if(packagesManager.whichStore == App_Stores.Amazon)
        {
            deviceStore = "amazon";
        }
        else if(packagesManager.whichStore == App_Stores.Google)
        {
            deviceStore = "google";
        }
        else if(packagesManager.whichStore == App_Stores.IOS)
        {
            deviceStore = "apple";
        }


        // Kept so OnValidated can read the logged-in user after the extension reply arrives.
        baseEvent = e;

        ISFSObject sendObject = new SFSObject();
        sendObject.PutUtfString("STORE", deviceStore);
        sendObject.PutUtfString("VERSION", version);
        // The reply comes back as the "SERVER.ALLOW.CONNECTION" command in OnExtensionResponce.
        NetworkUtils.connection.Send(new ExtensionRequest("CLIENT.VALIDATE", sendObject));
    }

    private void OnValidated()
    {
        if (abort)
        {
            Disconnect();
            return;
        }

        // Uses the same server selection as Connect, so UDP goes to the host that TCP used.
        if(isLocal)
        {
            sfs.InitUDP(ServerInfo.SERVER_LOCAL.Host_UDP, ServerInfo.SERVER_LOCAL.Port_UDP);
        }
        else if(isTestServer)
        {
            sfs.InitUDP(ServerInfo.SERVER_TEST.Host_UDP, ServerInfo.SERVER_TEST.Port_UDP);
        }
        else
        {
            if (region == ServerRegion.EU)
                sfs.InitUDP(ServerInfo.SERVER_EU.Host_UDP, ServerInfo.SERVER_EU.Port_UDP);
            else if (region == ServerRegion.USA)
                sfs.InitUDP(ServerInfo.SERVER_USA.Host_UDP, ServerInfo.SERVER_USA.Port_UDP);
        }

        // Must be read before the room join reply arrives, because OnJoinRoom overwrites
        // `baseEvent` with the join event.
        NetworkUtils.localPlayerID = ((User)baseEvent.Params["user"]).Id;


        if (!isTestRoom)
        {
            //FIND A PUBLIC ROOM TO JOIN
            List<Room> roomList = sfs.GetRoomListFromGroup("default");

            // Joins the first room that has space and is not the test room. Example: with A at
            // 10/10 and B at 3/10, it joins B.
            for (int i = 0; i < roomList.Count; i++)
            {
                if (roomList[i].UserCount < roomList[i].MaxUsers && roomList[i].Name != "TestRoom")
                {
                    sfs.Send(new JoinRoomRequest(roomList[i].Name));
                    return;
                }
            }

            // No joinable room was found, so the connection is dropped and the error popup is
            // shown.
            NetworkUtils.Disconnect();
            DisplayUnknownErrorPopUp(2);
        }
        else
        {
            sfs.Send(new JoinRoomRequest("TestRoom"));
        }
    }

    private void OnLoginError(BaseEvent e)
    {
        DebugCanvas.Log("LOGGED IN FAILED " + (string)e.Params["errorMessage"]);
        NetworkUtils.Disconnect();

        DisplayUnknownErrorPopUp(3);
    }

    private void OnJoinRoom(BaseEvent e)
    {
        if(abort)
        {
            Disconnect();
            return;
        }

        baseEvent = e;

        // If UDP is already up, the scene switch happens now; otherwise OnUDPInit finishes it.
        if (udpInit)
            FinalizeConnection();
        else
            waitingForUDP = true;
    }

    private void FinalizeConnection()
    {
        NetworkUtils.connectedRoom = (Room)baseEvent.Params["room"];

        // Listeners are removed before the scene load so these handlers stop receiving events from
        // the shared connection.
        sfs.RemoveAllEventListeners();
        SceneManager.LoadScene("MultiplayerScene");
    }

    private void OnJoinRoomError(BaseEvent e)
    {
        DebugCanvas.Log("JOIN ROOM ERROR: " + (string)e.Params["errorMessage"]);
        NetworkUtils.Disconnect();

        DisplayUnknownErrorPopUp(4);
    }

    private void OnUDPInit(BaseEvent evt)
    {
        if (abort)
        {
            Disconnect();
            return;
        }

        if ((bool)evt.Params["success"])
        {
            udpInit = true;

            // The room join already arrived and is stored in `baseEvent`, so the scene switch can
            // happen now.
            if (waitingForUDP)
                FinalizeConnection();

            DebugCanvas.Log("UDP init succeed!");
        }
        else
        {
            udpInit = false;
            DebugCanvas.Log("UDP init failed!");

            NetworkUtils.Disconnect();

            DisplayUnknownErrorPopUp(5);
        }
    }

    private void DisplayConnectingPopUp()
    {
        gameUi_Manager.OpenConnectScreen();
    }

    private void DisplayUpdateRequiredPopUp()
    {
        gameUi_Manager.UpdateRequiredPopUp();
        // Closing the connect screen after the popup opens leaves only the popup visible.
        gameUi_Manager.CloseConnectScreen();
    }

    private void DisplayServerDownPopUp()
    {
        gameUi_Manager.ServerDownPopUp();
        gameUi_Manager.CloseConnectScreen();
    }

    private void DisplayUnknownErrorPopUp(int id)
    {
        gameUi_Manager.UnknownErrorPopUp();
        gameUi_Manager.CloseConnectScreen();
    }

    #endregion
}

/*
 * Runs Photon matchmaking for the game and survives scene loads: it connects, joins the lobby, and
 * when the loading screen asks, joins an open room that fits the mode's player count and bet, or
 * creates one. Static flags set in Photon callbacks (IsInMaster, IsInLobby, IsInRoom) gate each
 * step. Once the local client is in a room, Update watches the player count, and when the mode's
 * count is reached the master client closes the room and tells every client by RPC to load the
 * match scene. The master client also numbers players through a "playerid" custom property.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PUNMenu : Photon.PunBehaviour
{
    public static bool IsInLobby; //is in photon lobby
    public static bool IsInMaster; //connected to master
    public static bool IsCreater;
    public static bool IsInRoom = false;

    private List<RoomJoiner> rooms = new List<RoomJoiner>();

    /// <summary>
    /// Grows with each CreateGame call, because the number is appended to the stored value and not
    /// to the base name.
    /// </summary>
    string RoomName = "realLudoroom";


    private static PUNMenu instance;
    // Use this for initialization

    void Awake()
    {
        // Only the first instance is kept; a later copy is destroyed.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
        // Keeps the menu object alive across scene loads, so its callbacks and flags persist into
        // the match.
        DontDestroyOnLoad(instance);
    }

    public static PUNMenu GetInstance()
    {
        return instance;
    }

    void Start()
    {
        if (PhotonNetwork.connected)
        {
            StartCoroutine("WaitForPlay");
        }
        else
        {
            // The argument is the game version; Photon keeps clients with different versions
            // apart.
            PhotonNetwork.ConnectUsingSettings("v1.0");
            StartCoroutine("WaitForPlay");
        }
    }

    void Update()
    {
        // OnJoinedRoom sets the flag and LoadRace clears it, which stops CallLoadRace from running
        // again every frame.
        if (!IsInRoom) return;

        // A match starts when the room is full for its mode: 2 for PvPMode, 4 for Player4Mode, 1
        // for Player1Mode.
        if (PhotonNetwork.playerList.Length == 2 && GameInfo.gGameMode == GameInfo.GameMode.PvPMode)
        {
            CallLoadRace();
        }
        if (PhotonNetwork.playerList.Length == 4 && GameInfo.gGameMode == GameInfo.GameMode.Player4Mode)
        {
            CallLoadRace();
        }
        if (PhotonNetwork.playerList.Length == 1 && GameInfo.gGameMode == GameInfo.GameMode.Player1Mode)
        {
            CallLoadRace();
        }

    }

    public void OnClickBackButton()
    {
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.LeaveRoom();
        }
        // The scene loads whether or not a connection exists; only leaving the room depends on it.
        Application.LoadLevel("SelectMode");

    }
    void TryJoin()
    {

    }
    void TryCreate()
    {
        Debug.Log("Trying Creating Room");
        CreateGame();
    }

    /// <summary>
    /// Checks twice a second until IsInRoom is set, waits another half second, sets the Photon
    /// player name once, and ends.
    /// </summary>
    private IEnumerator WaitForPlay()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (IsInRoom)
            {
                yield return new WaitForSeconds(0.5f);
                PhotonNetwork.player.name = GameInfo.GetPlayerName();
                break;
            }

        }
    }

    public override void OnConnectedToMaster()
    {
        IsInMaster = true;
        // The room list that TryJoinGame reads is only available in the lobby; OnJoinedLobby then
        // sets IsInLobby.
        PhotonNetwork.JoinLobby();

    }

    public override void OnJoinedLobby()
    {
        Debug.Log("Joined Lobby");
        PhotonNetwork.player.name = GameInfo.GetPlayerName();
        IsInLobby = true;
    }

    public void TryJoinGame()
    {
        if (GameInfo.gGameMode == GameInfo.GameMode.Player1Mode)
        {
            Application.LoadLevel("offline");
            return;
        }

        // All three must hold, so a client that is still connecting gets a retry message instead
        // of a queued join.
        if (!PhotonNetwork.connected || !IsInMaster || !IsInLobby)
        {
            if (Loading.Instance != null)
                Loading.Instance.SetState("Your network is offline, Try again..");
            return;
        }

        bool hadRoom = false;
        // Takes the first room that fits; with an empty list the loop never runs and a new room is
        // created below.
        foreach (var room in PhotonNetwork.GetRoomList())
        {
            if (Loading.Instance != null)
                Loading.Instance.SetState("Searching matching...");
            Debug.Log("Roomname: " + room.name);
            // Closed rooms are skipped, and rooms made for another number of players or another bet.
            // CallLoadRace closes a room once its match starts.
            if (!room.open || room.maxPlayers != (GameInfo.gGameMode == GameInfo.GameMode.Player4Mode ? 4 : 2)
                || !GameInfo.gBetAmount.Equals(room.customProperties["Bet"]))
            {
                continue;
            }
            // This only starts the join: success arrives in OnJoinedRoom, and failure in
            // OnPhotonJoinRoomFailed, which searches again.
            PhotonNetwork.JoinRoom(room.name);
            hadRoom = true;
            break;
        }

        if (!hadRoom)
        {
            CreateGame();
        }

    }

    public override void OnReceivedRoomListUpdate()
    {
    }

    public void CreateGame()
    {

        RoomOptions customRoomOptions = new RoomOptions();
        int amountOfPlayers = 2;
        if (GameInfo.gGameMode == GameInfo.GameMode.Player4Mode)
        {
            amountOfPlayers = 4;
        }

        customRoomOptions.MaxPlayers = (byte)amountOfPlayers;
        customRoomOptions.IsOpen = true;
        // Without "Bet" listed for the lobby, room list entries would not carry it and the bet
        // check in TryJoinGame would never match.
        customRoomOptions.CustomRoomPropertiesForLobby = new string[] { "Bet" };

        // Example: a number 42 gives "realLudoroom42", and a second call appends another number to
        // that.
        RoomName += (GameInfo.MyRandomInt(100)).ToString();

        PhotonNetwork.CreateRoom(RoomName, customRoomOptions, TypedLobby.Default);
    }

    public override void OnPhotonCreateRoomFailed(object[] codeMessage)
    {
        // Only a name clash is retried, with "1" appended; other failures leave the loading screen
        // in its last state.
        if ((short)codeMessage[0] == ErrorCode.GameIdAlreadyExists)
        {
            RoomName += "1";
            CreateGame();
        }
    }

    /// <summary>
    /// Checks otherPlayers only, so the local player's own name never counts.
    /// </summary>
    private bool checkSameNameOnPlayersList(string name)
    {
        foreach (PhotonPlayer playerInRoom in PhotonNetwork.otherPlayers)
        {
            if (playerInRoom.name.Equals(name))
            {
                return true;
            }
        }
        return false;
    }

    public override void OnCreatedRoom()
    {
        // True only on the client that created the room.
        IsCreater = true;
        Debug.Log("created Room + " + PhotonNetwork.room.name);
        // The bet is stored on the room, and listed in the lobby, so every client can read it.
        Hashtable roomProps = new Hashtable() { { "Bet", GameInfo.gBetAmount } };
        PhotonNetwork.room.SetCustomProperties(roomProps);

        if (Loading.Instance != null)
            Loading.Instance.SetState("Created room, Waiting for opponent...");
    }

    public override void OnJoinedRoom()
    {
        IsInRoom = true;
        Debug.Log("Joined Room + " + PhotonNetwork.room.name);

        if (Loading.Instance != null)
            Loading.Instance.SetState("Entered room, Waiting for opponent...");
    }

    public override void OnLeftLobby()
    {
        IsInLobby = false;
        Debug.Log("left lobby");
    }

    public override void OnLeftRoom()
    {
        IsInRoom = false;
    }

    public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        Debug.Log("Failed Join Room + " + (PhotonNetwork.room != null ? PhotonNetwork.room.name : string.Empty));

        if (Loading.Instance != null)
            Loading.Instance.SetState("Failed to enter game...");

        // Searches again with the current room list, which may join another room or create one.
        TryJoinGame();
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        // Only the master client numbers the players, 0, 1, 2 and so on in playerList order. It
        // renumbers them on every join, and on every leave until the match starts.
        if (PhotonNetwork.isMasterClient)
        {
            int count = 0;
            foreach (PhotonPlayer playerinroom in PhotonNetwork.playerList)
            {
                // count++ passes its value before incrementing, so three players get 0, 1 and 2.
                SetCustomProperties(playerinroom, count++);
                Debug.Log("playername: " + playerinroom.name + "  :id:" + playerinroom.customProperties["playerid"]);
            }
        }
        else
        {
        }
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer disconnectedPlayer)
    {
        // Only while the room waits for players: in a match each player keeps its id.
        if (PhotonNetwork.isMasterClient && PhotonNetwork.room.open)
        {
            int count = 0;
            foreach (PhotonPlayer playerinroom in PhotonNetwork.playerList)
            {
                SetCustomProperties(playerinroom, count++);
            }

        }
    }

    public override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {

    }

    public void UpdatePlayerList()
    {
        Debug.Log("updating");

        int count = 0;

        foreach (PhotonPlayer playerinroom in PhotonNetwork.playerList)
        {
            if (playerinroom == PhotonNetwork.player)
            {
            }
            if (playerinroom.customProperties.ContainsKey("car"))
            {
            }
        }


    }

    public void CallLoadRace()
    {
        if (PhotonNetwork.isMasterClient)
        {
            // This also ends renumbering on later disconnects.
            PhotonNetwork.room.open = false;

            // PhotonTargets.All includes the sender, so the master loads the scene as well, and
            // every client stores the master's playerid.
            photonView.RPC("LoadRace", PhotonTargets.All, PhotonNetwork.player.customProperties["playerid"]);
        }
    }

    [PunRPC]
    public void LoadRace(int masterPlayerID)
    {
        GameInfo.roomCreatorPlayerId = masterPlayerID;
        if (GameInfo.gGameMode == GameInfo.GameMode.Player4Mode)
            PhotonNetwork.LoadLevel("game4players");

        if (GameInfo.gGameMode == GameInfo.GameMode.Player1Mode)
            PhotonNetwork.LoadLevel("offline");

        if (GameInfo.gGameMode == GameInfo.GameMode.PvPMode)
            PhotonNetwork.LoadLevel("game1on1");

        // Stops Update from starting the match a second time.
        IsInRoom = false;
    }

    private void SetCustomProperties(PhotonPlayer player, int playerid)
    {
        // Only the "playerid" key is sent, and the player's other custom properties stay as they
        // are.
        Hashtable playerProperties = new Hashtable() { { "playerid", playerid } };
        player.SetCustomProperties(playerProperties);
    }

    public void ResetToMenu()
    {
        // Cleared at once, because OnLeftRoom only arrives once the leave completes and Update
        // would keep checking player counts until then.
        IsInRoom = false;
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.LoadLevel("SelectMode");
    }
    public void NextCar()
    {

    }
}

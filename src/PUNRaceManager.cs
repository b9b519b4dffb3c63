/*
 * Keeps each client's view of a networked board game in step through Photon RPCs. Every client
 * maps network player IDs to local board seats in PosPlayer, so the local player always sits at
 * seat 0; incoming RPCs carry network IDs and are turned into seats before reaching GameManager,
 * while outgoing ones carry the local network ID. Start builds that map, then broadcasts
 * ConfirmLoad, and once all expected players have loaded the master client starts the first turn.
 * Departures are recorded in bLeaved and used to skip absent players when the turn passes.
 */
using UnityEngine;
using Photon;

public class PUNRaceManager :  Photon.PunBehaviour
{

    public static PUNRaceManager instance;

    /// <summary>
    /// Counts ConfirmLoad calls from every client, the local one included, since that RPC targets
    /// All.
    /// </summary>
    private int loadedPlayers = 0;


    [HideInInspector]
    public float raceTime;
    public double startTimestamp;

    /// <summary>
    /// Indexed by network player ID; holds the seat on the local board, or -1 when no player uses
    /// that ID.
    /// </summary>
    public int[] PosPlayer;
    public bool[] bLeaved;
    int turnPlayerId;


    void Start()
    {
        instance = this;

        Debug.Log("Created car");

        bLeaved = new bool[4];
        for(int i=0; i< bLeaved.Length; i++)
        {
            bLeaved[i] = false;
        }


        CreatePlayer();

        // Runs after CreatePlayer because the seat lookup needs PosPlayer filled.
        foreach(PhotonPlayer p in PhotonNetwork.playerList)
        {
            GameManager.Instance.SetPlayerNameInUI(PosPlayer[(int)p.customProperties["playerid"]], p.name);
        }


        photonView.RPC("ConfirmLoad", PhotonTargets.All);

    }


    void Update()
    {
      

    }

    [PunRPC]
    public void ConfirmLoad()
    {
        loadedPlayers++;
        // Only the master sends StartTurn, so the first turn begins once, with the room creator's
        // ID.
        if (loadedPlayers == 2 && GameInfo.gGameMode == GameInfo.GameMode.PvPMode && PhotonNetwork.isMasterClient)
        {
            photonView.RPC("StartTurn", PhotonTargets.All, GameInfo.roomCreatorPlayerId);
        }
        if (loadedPlayers == 4 && GameInfo.gGameMode == GameInfo.GameMode.Player4Mode && PhotonNetwork.isMasterClient)
        {
            photonView.RPC("StartTurn", PhotonTargets.All, GameInfo.roomCreatorPlayerId);
        }

    }


    void CreatePlayer()
    {

        GameInfo.MyPlayerID = (int)PhotonNetwork.player.customProperties["playerid"];

        PosPlayer = new int[4];

        for (int i = 0; i < PosPlayer.Length; i++)
            PosPlayer[i] = -1;

        if (GameInfo.gGameMode == GameInfo.GameMode.PvPMode)
        {
            if (PhotonNetwork.isMasterClient)
            {
                Debug.Log("creator: " + GameInfo.roomCreatorPlayerId + " : " + GameInfo.MyPlayerID);
                PosPlayer[GameInfo.MyPlayerID] = 0;
                // This treats the two IDs as 0 and 1, so 1 - MyPlayerID is the opponent, placed
                // opposite at seat 2.
                PosPlayer[1 - GameInfo.MyPlayerID] = 2;

            }
            else
            {
                PosPlayer[GameInfo.roomCreatorPlayerId] = 2;
                PosPlayer[GameInfo.MyPlayerID] = 0;

            }
        }
        else if (GameInfo.gGameMode == GameInfo.GameMode.Player4Mode)
        {
            if (PhotonNetwork.isMasterClient)
                Debug.Log("creator: " + GameInfo.roomCreatorPlayerId);

            // Each player sits as far round the board from the local one as it is in turn order.
            for (int i = 0; i < PosPlayer.Length; i++)
            {
                // Example with MyPlayerID 2: IDs 0, 1, 2, 3 map to seats 2, 3, 0, 1; adding the
                // length keeps the left side of % from going negative.
                PosPlayer[i] = (i - GameInfo.MyPlayerID + PosPlayer.Length) % PosPlayer.Length;
            }
        }






    }


    // player turn
    [PunRPC]
    public void StartTurn(int playerid)
    {
        if (!IsPlayerIndex(playerid))
            return;

        // Stored on every client so the disconnect handler can tell whether the leaver held the
        // turn.
        turnPlayerId = playerid;
        GameManager.Instance.RemoteStartTurn(playerid);
    }

    [PunRPC]
    public void ShowRoll(int playerid, int value)
    {
        if (!IsPlayerIndex(playerid))
            return;

        GameManager.Instance.RemoteShowRoll(PosPlayer[playerid], value);
    }

    private bool IsPlayerIndex(int playerid)
    {
        return PosPlayer != null && playerid >= 0 && playerid < PosPlayer.Length;
    }

    [PunRPC]
    public void ShowMoveUnit(int playerid, int uid, int step, bool enterhome)
    {

        Debug.Log("ShowMoveUnitInfo - " + playerid + "  -  " + uid + " - " + step);

        // Ignores moves carrying the local ID, since the local board already made them.
        if (playerid == GameInfo.MyPlayerID)
            return;

        if (!IsPlayerIndex(playerid))
            return;

        GameManager.Instance.RemoteMoveUnit(PosPlayer[playerid], uid, step, enterhome);
    }


    [PunRPC]
    public void CatchInfo(int catchpid, int catchedpid, int uid)
    {
        if (!IsPlayerIndex(catchpid) || !IsPlayerIndex(catchedpid))
            return;

        GameManager.Instance.RemoteCatchPerform(PosPlayer[catchpid], PosPlayer[catchedpid], uid);
    }

    public void sendCatchInfo(int catchedpid, int uid)
    {

        // catchedpid is a seat, so the loop looks for the network ID seated there; if none
        // matches, nothing is sent.
        for (int i = 0; i < PosPlayer.Length; i++)
            if (PosPlayer[i] == catchedpid)
            {
                photonView.RPC("CatchInfo", PhotonTargets.All, GameInfo.MyPlayerID, i, uid);
                return;
            }


    }



    public void SendTurnStart(int nextplayerid)
    {
        if (bLeaved[nextplayerid] == false)
        {
            photonView.RPC("StartTurn", PhotonTargets.All, nextplayerid);
        }
        else
        {
            // if the next player has left, pass the turn to another one
            if(GameInfo.gGameMode == GameInfo.GameMode.PvPMode)
            {
                nextplayerid = 1 - nextplayerid;
                photonView.RPC("StartTurn", PhotonTargets.All, nextplayerid);
            }
            else
            {

                // Walks forward at most four IDs, wrapping at 4. Example: from 1 with IDs 1 and 2
                // gone, it tries 2, then 3, and sends 3; if all four have left, no turn is sent.
                for (int i = 1; i <= 4; i++)
                {
                    nextplayerid = (nextplayerid + 1) % 4;
                    if (bLeaved[nextplayerid] == true)
                        continue;

                    photonView.RPC("StartTurn", PhotonTargets.All, nextplayerid);
                    break;
                }
            }


        }


      
    }

    public void SendRollInfo(int value)
    {
        // Sent to Others because the local board already shows its own roll; receivers turn the ID
        // into a seat.
        photonView.RPC("ShowRoll", PhotonTargets.Others, GameInfo.MyPlayerID, value); 

    }

    public void SendMoveUnitInfo(int uid, int step, bool enterhome)
    {
        photonView.RPC("ShowMoveUnit", PhotonTargets.Others, GameInfo.MyPlayerID, uid, step, enterhome);

    }

    public void SendEmodiToRemote(int id)
    {
        photonView.RPC("ShowEmodi", PhotonTargets.Others, GameInfo.MyPlayerID, id);

    }

    [PunRPC]
    public void ShowEmodi(int pid, int eid)
    {
        if (!IsPlayerIndex(pid))
            return;

        GameManager.Instance.RemoteShowEmodi(PosPlayer[pid], eid);
    }

    public void SendGameOver(int winner)
    {
        foreach (PhotonPlayer p in PhotonNetwork.playerList)
        {
            // winner is compared with the playerid property, so it must be a network ID, not a
            // seat.
            if((int)p.customProperties["playerid"] == winner)
            {
                GameOverManager.WinnerName = p.name;
            }
        }

        Application.LoadLevel("GameOver");

    }

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        
    }


    public override void OnPhotonPlayerDisconnected(PhotonPlayer disconnectedPlayer)
    {

        int id = (int)disconnectedPlayer.customProperties["playerid"];
        // Set before the turn is passed, so SendTurnStart skips this ID rather than handing it the
        // turn again.
        bLeaved[id] = true;

        GameManager.Instance.DisconnectedPlayer(PosPlayer[id]);

        // When only the local player is left in the room, that player wins.
        if (PhotonNetwork.room.playerCount == 1)
        {
            GameManager.Instance.GameOver(PosPlayer[GameInfo.MyPlayerID]);
        }
        else if (id == turnPlayerId && PhotonNetwork.isMasterClient)
        {
            // The leaver held the turn: it passes to the next player still in the room.
            SendTurnStart(id);
        }

    }

    public void ResetToMenu()
    {
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.LoadLevel("SelectMode");
    }


}

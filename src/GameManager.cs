/*
 * Runs a four-seat race board game. It seats the players, tracks the dice rolls of the current
 * turn, files every token under a global board square, resolves captures by bet mode and hands the
 * turn on, locally when offline or through PUNRaceManager when online. GetGlobalPos gives the
 * square index used by UpdateUnitFromArray, UpdateBoard and CanMoveUnitForMasterMode, so all three
 * read the same GUnitsInfo buckets. A turn opens in StartMyTurn, gathers rolls in
 * FinishedRollDice, uses them up in FinishedMove and closes in NextTurn, which grants another turn
 * after a capture. Remote* methods apply actions received from other clients.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Turn state of the local seat. OnClickDice acts only in MyTurn, FinishedRollDice switches to
    /// WaitingMultiDice once a non-six is rolled, and ClearMyTurn sets None.
    /// </summary>
    public enum Status
    {
        FinishedTurn = 0,
        WaitingMultiDice,
        None,
        MyTurn
    }

    /// <summary>
    /// Indexed by seat 0 to 3, matching players; Start hides the seats that are not playing
    /// offline.
    /// </summary>
    public GameObject[] PlayerUI;
    public Player[] players;

    /// <summary>
    /// Indexed by PlayerID; StartGame gives each player the route at its own ID.
    /// </summary>
    public RouteCS[] routes;
    public bool MyTurn;
    /// <summary>
    /// Seat whose turn is played on this device. Offline, NextTurn rewrites it to the next seat, so
    /// one device plays every seat in turn.
    /// </summary>
    public int MyPlayerID;

    /// <summary>
    /// Set in Awake, so the GameManager that wakes last is the one reached through Instance.
    /// </summary>
    public static GameManager Instance;

    /// <summary>
    /// Up to three dice values for the current turn, with -1 marking an empty slot; RolledSize
    /// counts the filled slots from the front.
    /// </summary>
    public int[] RolledNumbers;
    private int RolledSize;

    private int MovedSize;
    public Sprite[] DiceSprites;

    public bool bCatchOtherPlayer;
    /// <summary>
    /// Tokens filed per global square as GameObjects; a square holding more than one token draws
    /// each at a small size with its index in the list.
    /// </summary>
    public ArrayList[] GUnitsInfo;
    /// <summary>
    /// Unit uID picked this turn, -1 for none; StartMyTurn and ClearMyTurn reset it.
    /// </summary>
    public int selectedUnit = -1;
    /// <summary>
    /// Per-seat permission to enter the home lane, set by StartGame and granted on a capture.
    /// </summary>
    public bool[] bCanGoHome = new bool[4];
    public Status status = Status.None;

    private void Awake()
    {
        Instance = this;
        // Three slots are enough: two sixes are stored, and FinishedRollDice ends the turn on a
        // third six before storing it.
        RolledNumbers = new int[3];
        for (int i = 0; i < RolledNumbers.Length; i++)
        {
            RolledNumbers[i] = -1;
        }
        RolledSize = 0;
        MovedSize = 0;

        // There is one bucket per board slot: 52 shared track slots plus 24 home-lane slots, six
        // for each of four players. The indices come from GetGlobalPos, so the size must match its
        // largest result, 76 (player 3 at local 57: 52 + 6 + 18).
        GUnitsInfo = new ArrayList[77];     //52+24, from index 53
        for (int i = 0; i < GUnitsInfo.Length; i++)
        {
            GUnitsInfo[i] = new ArrayList();
        }
    }

    private void Start()
    {
        Debug.Log("bet mode: "+ GameInfo.gBetMode);
        if (GameInfo.gGameMode == GameInfo.GameMode.Offline)
        {
            // With two offline players, seats 0 and 2 are used so the two sit on opposite sides;
            // the names still come from the first two entries of PlayerOfflineNames.
            if (GameInfo.OfflinePlayers == 2)
            {
                players[0].gameObject.SetActive(true);
                this.PlayerUI[0].SetActive(true);
                this.PlayerUI[0].GetComponent<PlayerUI>().SetPlayerName(GameInfo.PlayerOfflineNames[0]);

                players[2].gameObject.SetActive(true);
                this.PlayerUI[2].SetActive(true);
                this.PlayerUI[2].GetComponent<PlayerUI>().SetPlayerName(GameInfo.PlayerOfflineNames[1]);

                players[1].gameObject.SetActive(false);
                this.PlayerUI[1].SetActive(false);

                players[3].gameObject.SetActive(false);
                this.PlayerUI[3].SetActive(false);
            }
            else
            {
                // With any other offline count, the first OfflinePlayers seats play in order.
                // Online, the seats keep their scene setup.
                for (int i = 0; i < this.PlayerUI.Length; i++)
                {
                    if (i < GameInfo.OfflinePlayers)
                    {
                        players[i].gameObject.SetActive(true);
                        this.PlayerUI[i].SetActive(true);
                        this.PlayerUI[i].GetComponent<PlayerUI>().SetPlayerName(GameInfo.PlayerOfflineNames[i]);
                    }
                    else
                    {
                        players[i].gameObject.SetActive(false);
                        this.PlayerUI[i].SetActive(false);
                    }
                }
            }
        }
        
        StartGame();

        if (GameInfo.gGameMode == GameInfo.GameMode.Offline)
        {
            // Offline, the first turn goes to MyPlayerID as set in the scene. Online, nothing
            // opens a turn here; RemoteStartTurn does that on the matching client.
            StartMyTurn();
        }

        // Online games take the stake at start; GameOverManager pays the pot to the winner.
        if (GameInfo.gGameMode != GameInfo.GameMode.Offline)
        {
            GameInfo.UpdateCoins(-GameInfo.gBetAmount);
        }
    }

    public void RemoteSetPlayerPhotoandName(int pid, Sprite sp)
    {
        this.PlayerUI[pid].GetComponent<PlayerUI>().SetPhoto(sp);
    }

    public void StartGame()
    {
        for (int j = 0; j < players.Length; j++)
        {
            // The route is chosen by the player's own PlayerID rather than its array index, so the
            // players array may be in any order.
            players[j].route = this.routes[players[j].PlayerID];
        }

        // Every player may enter home by default. The modes below require a capture first, which
        // CatchUnit and RemoteCatchPerform record.
        for (int i=0; i<bCanGoHome.Length; i++)
        {
            bCanGoHome[i] = true;
        }
        if (GameInfo.gBetMode == GameInfo.BetMode.MasterMode
            || GameInfo.gBetMode == GameInfo.BetMode.QuickMode
            || GameInfo.gBetMode == GameInfo.BetMode.None)
        {
            for (int i = 0; i < bCanGoHome.Length; i++)
            {
                bCanGoHome[i] = false;
            }
        }
        Debug.Log("Mode: " + GameInfo.gBetMode);
    }

    /// <summary>
    /// Without an argument, re-lays every square: a lone token at normal size, stacked tokens small
    /// with their position in the stack. With a token, re-lays only the square that token stands
    /// on, then resolves that square for the bet mode by forming Master Mode pairs and capturing
    /// opponents.
    /// </summary>
    public void UpdateBoard(GameObject currentUnitObj = null)
    {
        int i;
        if (currentUnitObj == null)
        {
            for (int k = 0; k < GUnitsInfo.Length; k++)
            {
                i = 0;
                foreach (GameObject unit in GUnitsInfo[k])
                {
                    if (GUnitsInfo[k].Count == 1)
                    {
                        unit.GetComponent<UnitCS>().SetNormalSize();
                    }
                    else
                    {
                        unit.GetComponent<UnitCS>().SetSmallSize(i);
                    }
                    i++;
                }
            }
            return;
        }

        Player player = currentUnitObj.transform.parent.GetComponent<Player>();
        UnitCS unitCS = currentUnitObj.GetComponent<UnitCS>();
        int pid = player.PlayerID;
        int posuidInLocal = player.currentPosOfUnit[unitCS.uID];
        int gpos = GetGlobalPos(pid, posuidInLocal);

        i = 0;
        // Tokens on the square grouped by owner seat, so the mover's own tokens and each
        // opponent's tokens can be judged separately.
        ArrayList[] unitsOfPlayer = new ArrayList[4];
        for (int k = 0; k < unitsOfPlayer.Length; k++)
        {
            unitsOfPlayer[k] = new ArrayList();
        }

        foreach (GameObject unit in GUnitsInfo[gpos])
        {
            if (GUnitsInfo[gpos].Count > 1)
            {
                unit.GetComponent<UnitCS>().SetSmallSize(i);
            }
            else
            {
                unit.GetComponent<UnitCS>().SetNormalSize();
            }
            int npid = unit.transform.parent.GetComponent<Player>().PlayerID;
            unitsOfPlayer[npid].Add(unit);
            i++;
        }

        for (int n = 0; n < unitsOfPlayer.Length; n++)
        {
            if (pid == n)
            {
                if (GameInfo.gBetMode == GameInfo.BetMode.MasterMode)
                {
                    // In Master Mode, two of the mover's tokens on one square form a pair: away
                    // from local squares 8, 21, 34 and 47, each gets JointToken set to the local
                    // position and is drawn at full size.
                    if (unitsOfPlayer[n].Count == 2)
                    {
                        if (posuidInLocal == 8 || posuidInLocal == 21 || posuidInLocal == 34 || posuidInLocal == 47)
                        {
                            int duplicateCount = 0;
                            foreach (GameObject u in unitsOfPlayer[n])
                            {
                                if (unitCS.JointToken > 0)
                                {
                                    u.GetComponent<UnitCS>().JointToken = 0;
                                    u.GetComponent<UnitCS>().SetSmallSize(duplicateCount++);
                                }
                                else
                                {
                                    u.GetComponent<UnitCS>().JointToken = posuidInLocal;
                                    u.GetComponent<UnitCS>().SetNormalSize();
                                }
                            }
                        }
                        else
                        {
                            foreach (GameObject u in unitsOfPlayer[n])
                            {
                                u.GetComponent<UnitCS>().JointToken = posuidInLocal;
                                u.GetComponent<UnitCS>().SetNormalSize();
                            }
                        }
                    }
                    else if (unitsOfPlayer[n].Count > 2)
                    {
                        // More than two of the mover's tokens on one square changes no pairing;
                        // only a log line is written.
                        Debug.Log("iregal moved for master mode");
                    }
                }
            }

            else if (GameInfo.gBetMode == GameInfo.BetMode.MasterMode)
            {
                if (unitCS.JointToken > 0)
                {
                    foreach (GameObject u in unitsOfPlayer[n])
                    {
                        if (u.GetComponent<UnitCS>().bCanBeCatched)
                        {
                            CatchUnit(u.GetComponent<UnitCS>().GetPlayerIDofUnit(), u.GetComponent<UnitCS>().uID);
                        }
                    }
                }
                else
                {
                    foreach (GameObject u in unitsOfPlayer[n])
                    {
                        if (u.GetComponent<UnitCS>().JointToken > 0)
                        {
                            continue;
                        }
                        if (u.GetComponent<UnitCS>().bCanBeCatched)
                        {
                            CatchUnit(u.GetComponent<UnitCS>().GetPlayerIDofUnit(), u.GetComponent<UnitCS>().uID);
                        }
                    }
                }

            }
            else if (GameInfo.gBetMode == GameInfo.BetMode.None)
            {

                if (unitsOfPlayer[n].Count == 1)
                {
                    GameObject u = (GameObject)unitsOfPlayer[n][0];
                    if (u.GetComponent<UnitCS>().bCanBeCatched)
                        CatchUnit(u.GetComponent<UnitCS>().GetPlayerIDofUnit(), u.GetComponent<UnitCS>().uID);
                }
            }
            else
            {
                foreach (GameObject u in unitsOfPlayer[n])
                {
                    if (u.GetComponent<UnitCS>().bCanBeCatched)
                    {
                        CatchUnit(u.GetComponent<UnitCS>().GetPlayerIDofUnit(), u.GetComponent<UnitCS>().uID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Records a capture by the local player. bCatchOtherPlayer makes NextTurn and FinishedMove
    /// give another roll, and the capturer may then enter home. Online, the capture is sent to the
    /// room and the captured token is not reset here; offline, it is reset through InitUnit.
    /// </summary>
    public void CatchUnit(int pid, int uid)
    {
        bCatchOtherPlayer = true;

        // The online path is chosen by whether a PUNRaceManager instance exists, not by game mode;
        // on that path the seat marked is GameInfo.MyPlayerID rather than MyPlayerID.
        if (PUNRaceManager.instance)
        {
            bCanGoHome[GameInfo.MyPlayerID] = true;
            PUNRaceManager.instance.sendCatchInfo(pid, uid);
        }
        else
        {
            bCanGoHome[MyPlayerID] = true;
            players[pid].units[uid].InitUnit();
        }
    }

    /// <summary>
    /// Decides whether a Master Mode move of step squares is allowed: any square passed that holds
    /// a paired token blocks it. Every other mode, a step of 0 and a seat mapping to -1 all allow
    /// the move. A paired mover may end on its last square whatever stands there, and reaching
    /// local 57 always allows.
    /// </summary>
    public bool CanMoveUnitForMasterMode(GameObject currentUnitObj, int step, bool enteringHome)
    {
        if (GameInfo.gBetMode != GameInfo.BetMode.MasterMode)
            return true;

        Player player = currentUnitObj.transform.parent.GetComponent<Player>();
        UnitCS unitCS = currentUnitObj.GetComponent<UnitCS>();
        int pid = player.PlayerID;
        int posuidInLocal = player.currentPosOfUnit[unitCS.uID];

        int gpos = GetGlobalPos(pid, posuidInLocal);
        if (gpos == -1)
            return true;

        // The scan walks the squares the unit walks, as Player.MoveUnit does: the loop wraps from
        // 51 to 0, and a move into the home lane steps from 50 into the lane.
        int nextLocal = posuidInLocal;
        for (int i = 1; i <= step; i++)
        {
            nextLocal++;
            // Example: from local 49 entering home, a step of 3 walks 50, 52, 53; from local 50
            // not entering home, it walks 51, 0, 1.
            if (enteringHome && nextLocal == 51)
                nextLocal = 52;
            else if (!enteringHome && nextLocal >= 52)
                nextLocal -= 52;
            int nextpos = GetGlobalPos(pid, nextLocal);
            if (i == step && unitCS.JointToken > 0)
            {
                return true;
            }
            // The home square keeps every finished token, so a pair that formed there blocks no one.
            if (nextLocal == 57)
            {
                return true;
            }
            // The bucket holds every seat's tokens, so the mover's own pairs block it just as
            // opponents' pairs do.
            foreach (GameObject u in GUnitsInfo[nextpos])
            {
                if (u.GetComponent<UnitCS>().JointToken > 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Files or unfiles a token under the square given by its current position, so a remove must
    /// happen before the position changes and an add after it. A token whose square maps to -1 is
    /// only resized. ArrayList.Remove ignores a token that is not in the bucket, and Add does not
    /// check for duplicates.
    /// </summary>
    public void UpdateUnitFromArray(GameObject unitObj, bool bRemove)
    {
        Player player = unitObj.transform.parent.GetComponent<Player>();
        UnitCS unitCS = unitObj.GetComponent<UnitCS>();
        int pid = player.PlayerID;
        int posuidInLocal = player.currentPosOfUnit[unitCS.uID];
        int gpos = GetGlobalPos(pid, posuidInLocal);
        
        unitObj.GetComponent<UnitCS>().SetNormalSize();
        if (gpos == -1)
        {
            return;
        }
        if (bRemove)
        {
            GUnitsInfo[gpos].Remove(unitObj);
        }
        else
        {
            GUnitsInfo[gpos].Add(unitObj);
        }
    }

    /// <summary>
    /// Maps a seat's local step count to a global square. Track squares 0 to 51 are rotated to each
    /// seat's start: seat 1 adds 39, seat 2 adds 26, seat 3 adds 13, all modulo 52, so seat 2 at
    /// local 10 is global 36. Local 52 and up are home lanes of six squares per seat, so seat 1 at
    /// local 52 gives 52 + 1 + 6 = 59. A seat outside 0 to 3 on the track gives -1.
    /// </summary>
    private int GetGlobalPos(int pid, int uidpos)
    {
        if (uidpos >= 52)
        {
            return 52 + (uidpos - 51) + 6 * pid;
        }

        int p = 0;
        if (pid == 0)
        {
            p = uidpos;
        }
        else if (pid == 1)
        {
            p = (uidpos + 39) % 52;
        }
        else if (pid == 2)
        {
            p = (uidpos + 26) % 52;
        }
        else if (pid == 3)
        {
            p = (uidpos + 13) % 52;
        }
        else
            p = -1;
        return p;
    }

    /// <summary>
    /// Rolls only in MyTurn. After a six the status stays MyTurn, so another roll is allowed; after
    /// any other value it is WaitingMultiDice and clicks are ignored.
    /// </summary>
    public void OnClickDice()
    {
        if (status != Status.MyTurn)
        {
            return;
        }

        PlayerUI[MyPlayerID].GetComponent<PlayerUI>().Roll();
        AudioController.SharedInstance().PlayDiceRollSound();
    }

    public void DisconnectedPlayer( int dpid)
    {
        this.PlayerUI[dpid].GetComponent<PlayerUI>().SetPlayerName("Left");
    }

    /// <summary>
    /// Empties the turn state and resets every seat's UI, leaving status None; unlike StartMyTurn,
    /// it keeps bCatchOtherPlayer.
    /// </summary>
    public void ClearMyTurn()
    {
        if (!players[MyPlayerID].Finished4Units() || GameInfo.gBetMode != GameInfo.BetMode.None
            && GameInfo.gBetMode != GameInfo.BetMode.MasterMode)
        {
            if (players[MyPlayerID].FinishUnits() >= 1 && GameInfo.gBetMode == GameInfo.BetMode.QuickMode)
            {

            }
        }

        for (int i = 0; i < RolledNumbers.Length; i++)
        {
            RolledNumbers[i] = -1;
        }
        RolledSize = 0;
        status = Status.None;
        MovedSize = 0;
        selectedUnit = -1;
        for (int i = 0; i < PlayerUI.Length; i++)
        {
            this.PlayerUI[i].GetComponent<PlayerUI>().InitPlayerUI();
        }
    }

    /// <summary>
    /// Opens a fresh turn for MyPlayerID: it clears dice, selection and the capture flag and sets
    /// MyTurn so OnClickDice accepts a roll.
    /// </summary>
    public void StartMyTurn()
    {
        AudioController.SharedInstance().PlayMyTurnSound();
        for (int i = 0; i < RolledNumbers.Length; i++)
        {
            RolledNumbers[i] = -1;
        }
        RolledSize = 0;
        bCatchOtherPlayer = false;
        status = Status.MyTurn;
        MovedSize = 0;
        selectedUnit = -1;
        for (int i = 0; i < PlayerUI.Length; i++)
        {
            this.PlayerUI[i].GetComponent<PlayerUI>().InitPlayerUI();
        }
    }

    /// <summary>
    /// A six is stored and the turn stays in MyTurn for another roll; a third six ends the turn in
    /// NextTurn before it is stored or broadcast. Any other value is stored, the status becomes
    /// WaitingMultiDice and the player moves with every stored value. Example: 6 then 4 leaves
    /// RolledNumbers as 6, 4, -1 with RolledSize 2.
    /// </summary>
    public void FinishedRollDice(int num)
    {
        if (num == 6)
        {
            if (RolledSize == 2)
            {
                NextTurn();
                return;
            }
            RolledNumbers[RolledSize++] = num;
        }
        else
        {
            RolledNumbers[RolledSize++] = num;
            status = Status.WaitingMultiDice;
            players[MyPlayerID].ActionMove(RolledNumbers, RolledSize);
        }

        if (GameInfo.gGameMode != GameInfo.GameMode.Offline)
        {
            PUNRaceManager.instance.SendRollInfo(num);
        }
    }

    /// <summary>
    /// Online, tells the room which token moves, by how much and whether it enters home; offline,
    /// the move needs no message.
    /// </summary>
    public void MovingStarted(int uid, int num)
    {
        if (GameInfo.gGameMode != GameInfo.GameMode.Offline)
        {
            PUNRaceManager.instance.SendMoveUnitInfo(uid, num, players[MyPlayerID].units[uid].bEnteringHome);
        }
    }

    /// <summary>
    /// Applies a capture received from the network: the capturer's seat may enter home and the
    /// captured token is reset.
    /// </summary>
    public void RemoteCatchPerform(int catchpid, int catchedpid, int uid)
    {
        bCanGoHome[catchpid] = true;
        players[catchedpid].units[uid].InitUnit();
    }

    /// <summary>
    /// Uses up the die spent by the last move: the first slot equal to the player's NeedRemoveSteps
    /// is cleared, the gap is closed and RolledSize is recounted.
    /// </summary>
    public void FinishedMove(int uid, int num)
    {
        // Online, the spent die is read from players[0] and shown on PlayerUI[0]; offline, the
        // seat in play is used.
        int mypid = 0;
        if (GameInfo.gGameMode == GameInfo.GameMode.Offline)
            mypid = MyPlayerID;

        for (int i = 0; i < RolledSize; i++)
        {
            if (RolledNumbers[i] == players[mypid].NeedRemoveSteps)
            {
                RolledNumbers[i] = -1;
                break;
            }
        }

        int rolledCount = 0;
        // One pass moves each value down by at most one slot, which closes the single gap left by
        // one removal. Example: 6, 6, 3 with a 6 spent becomes -1, 6, 3, then 6, 3, -1, so
        // RolledSize becomes 2.
        for (int i = 1; i < RolledSize; i++)
        {
            if (RolledNumbers[i - 1] == -1 && RolledNumbers[i] > 0)
            {
                RolledNumbers[i - 1] = RolledNumbers[i];
                RolledNumbers[i] = -1;
            }
        }

        for (int i = 0; i < RolledSize; i++)
        {
            if (RolledNumbers[i] > 0)
                rolledCount++;
        }
        RolledSize = rolledCount;
        PlayerUI[mypid].GetComponent<PlayerUI>().SetUnitImages(RolledNumbers, RolledSize);
        // After a capture, the status returns to MyTurn so the player may roll again.
        if (bCatchOtherPlayer)
        {
            status = Status.MyTurn;
        }
    }

    public void SetPlayerNameInUI(int pid, string name)
    {
        PlayerUI[pid].GetComponent<PlayerUI>().SetPlayerName(name);
    }

    /// <summary>
    /// Ends the local turn unless a capture earned another, in which case the status returns to
    /// MyTurn and the flag is cleared. Otherwise the next seat is chosen, then started locally when
    /// offline or announced to the room when online.
    /// </summary>
    public void NextTurn()
    {
        status = Status.FinishedTurn;
        players[MyPlayerID].TurnOffFlashing();
        if (bCatchOtherPlayer)
        {
            status = Status.MyTurn;
            bCatchOtherPlayer = false;
            return;
        }

        ClearMyTurn();

        int nextMyTurnPID = MyPlayerID;
        var numberOfPlayers = 2;
        if (GameInfo.gGameMode == GameInfo.GameMode.Player4Mode)
        {
            numberOfPlayers = 4;
        }
        if (GameInfo.gGameMode == GameInfo.GameMode.Offline)
        {
            numberOfPlayers = GameInfo.OfflinePlayers;
        }
            
        if (GameInfo.gGameMode != GameInfo.GameMode.Offline)
        {
            // Online, the next seat counts on from GameInfo.MyPlayerID: with two players, seat 1
            // follows 0 and 0 follows 1.
            nextMyTurnPID = (GameInfo.MyPlayerID + 1) % numberOfPlayers;
        }
        else {
            
            if (GameInfo.OfflinePlayers == 2)
            {
                // Two offline players sit at seats 0 and 2, so 2 minus the seat flips 0 to 2 and 2
                // to 0.
                nextMyTurnPID = 2 - MyPlayerID;
            }
            else
            {
                nextMyTurnPID = (MyPlayerID + 1) % numberOfPlayers;
            }
        }

        if (GameInfo.gGameMode == GameInfo.GameMode.Offline)
        {
            MyPlayerID = nextMyTurnPID;
            StartMyTurn();
        }

        if (GameInfo.gGameMode != GameInfo.GameMode.Offline)
        {
            PUNRaceManager.instance.SendTurnStart(nextMyTurnPID);
            AudioController.SharedInstance().PlayOppTurn();
        }
    }

    /// <summary>
    /// pid is the winner's seat: the owner of the token that finished, or the player left in the
    /// room. The turn may have passed on by the time the screen shows.
    /// </summary>
    public void GameOver(int pid)
    {
        StartCoroutine(ShowGameOver(1.0f, pid));
    }

    /// <summary>
    /// Waits dt seconds. Offline, it then stores the winner's shown name for the GameOver scene and
    /// loads that scene; online, it sends the winner's index in PosPlayer, which Array.IndexOf
    /// gives as -1 when pid is absent.
    /// </summary>
    IEnumerator ShowGameOver(float dt, int pid)
    {
        yield return new WaitForSeconds(dt);
        
        if (GameInfo.gGameMode == GameInfo.GameMode.Offline)
        {
            GameOverManager.WinnerName = PlayerUI[pid].GetComponent<PlayerUI>().ProfileName.text;
            Application.LoadLevel("GameOver");
        }
        else
        {
            PUNRaceManager.instance.SendGameOver(System.Array.IndexOf(PUNRaceManager.instance.PosPlayer, pid));
        }
    }

    public void TouchedMultiDice(int uid, int num)
    {
        players[MyPlayerID].ActionTouchedMultiDice(uid, num);
    }

    public void SelectedUnit(int uid)
    {
        players[MyPlayerID].ActionTouchedUnit(uid);
    }

    private void Update()
    {

    }


    public void RemoteMoveUnit(int pid, int uid, int step, bool enteringhome)
    {
        // Replays a move received from the network on the given seat.
        players[pid].MoveUnit(uid, step, enteringhome, false);
    }

    public void RemoteShowRoll(int pid, int value)
    {
        PlayerUI[pid].GetComponent<PlayerUI>().ShowInactiveRoll(value);
        AudioController.SharedInstance().PlayDiceRollSound();
    }

    public void RemoteStartTurn(int pid)
    {
        // Every client receives the turn start, but only the client whose seat matches opens its
        // turn.
        if (GameInfo.MyPlayerID == pid)
        {
            StartMyTurn();
        }
    }

    public void RemoteShowEmodi(int pid, int eid)
    {
        PlayerUI[pid].GetComponent<PlayerUI>().ShowEmodi(eid);
    }

    public void OnClickBackButton()
    {
        Application.LoadLevel("SelectMode");
    }
}

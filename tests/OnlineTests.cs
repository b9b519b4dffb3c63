/*
 * Tests the networked modes against LoopbackServer, which plays the other devices: it creates,
 * joins and leaves rooms, sets player properties, and sends RPCs and serialized view data as
 * remote players. It also records every RPC the local client sends, and Sent filters that record
 * by method name. Match builds a started match with the local player at a chosen id, then clears
 * the record, so later asserts see only what the test itself causes. Each device maps player ids
 * onto its own seats, with the local player always on seat 0.
 */
using System.Collections.Generic;
using System.Linq;
using EngineHost;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class OnlineTests : EngineTest
{
    static IEnumerable<LoopbackServer.Rpc> Sent(string method) { return LoopbackServer.Sent.Where(r => r.method == method); }

    /// <summary>The room properties another device's PUNMenu lists in the lobby.</summary>
    static Hashtable Bet(int amount) { return new Hashtable { { "Bet", amount } }; }

    static void Loading(GameInfo.GameMode mode)
    {
        StartGame();
        GameInfo.gGameMode = mode;
        Host.LoadScene("Loading");
        Host.Step(3);
    }

    /// <summary>
    /// A match with the local player joining as the localId-th player (the first creates the room
    /// through Loading, a later one joins the room the remote master made and closed); the other devices are
    /// played through the loopback server. Returns the players in turn order.
    /// </summary>
    static PhotonPlayer[] Match(bool four, int localId)
    {
        int count = four ? 4 : 2;
        PhotonPlayer[] players = new PhotonPlayer[count];
        StartGame();
        GameInfo.gGameMode = four ? GameInfo.GameMode.Player4Mode : GameInfo.GameMode.PvPMode;
        // Players with ids below the local one are created first, with P0 opening a room named
        // "match", so Loading joins that room instead of creating one.
        for (int i = 0; i < localId; i++)
            players[i] = i == 0 ? LoopbackServer.CreateRoomAsRemote("match", "P0", (byte)count, true, Bet(500)) : LoopbackServer.JoinAsRemote("match", "P" + i);
        Host.LoadScene("Loading");
        Host.Step(3);
        players[localId] = PhotonNetwork.player;
        // Later ids join the room the local client is in, which it created itself when localId is
        // 0.
        for (int i = localId + 1; i < count; i++) players[i] = LoopbackServer.JoinAsRemote(PhotonNetwork.room.name, "P" + i);
        // A remote master does here what the local master does in the stake test: it closes the
        // room, gives each player a playerid and sends LoadRace.
        if (localId > 0)
        {
            PhotonNetwork.room.open = false;
            for (int i = 0; i < count; i++) LoopbackServer.SetProperties(players[i], new Hashtable { { "playerid", i } });
            LoopbackServer.SendRpcFromRemote(players[0], "LoadRace", 0);
        }
        Host.Step(3);
        // Each remote player confirms loading. In the stake test a local master sends the first
        // StartTurn only after this confirmation.
        foreach (PhotonPlayer p in players.Where(p => !p.isLocal)) LoopbackServer.SendRpcFromRemote(p, "ConfirmLoad");
        if (localId > 0) LoopbackServer.SendRpcFromRemote(players[0], "StartTurn", 0);   // only the master starts the first turn
        Host.Step(3);
        if (localId > 0) Assert.Empty(Sent("StartTurn"));
        LoopbackServer.ClearSent();
        return players;
    }

    [Fact]
    public void ACreatedRoomThatFillsStartsTheMatchOnEveryClientForTheStakeShown()
    {
        PlayerPrefs.SetInt("Coins", 30000);
        StartGame();
        Host.LoadScene("SelectMode");
        Host.Find("1on1").GetComponent<SelectModeCS>().OnClickThisButton();
        Host.Step();
        Host.FindObject<BettingCS>().OnClickPlusBet();
        Host.FindObject<BettingCS>().OnClickPlusBet();
        Host.FindObject<BettingCS>().OnClickCloseButton();
        Host.Step();
        Host.Find("1on1").GetComponent<SelectModeCS>().OnClickThisButton();
        Host.Step();
        Assert.Equal("500", Host.FindObject<BettingCS>().betAmount.text);
        Host.FindObject<BettingCS>().OnClickPlayButton();
        Host.Step();
        Assert.Contains("Status: Joining", Host.GuiDrawn);
        Host.Step(2);
        // No room exists, so the client creates one, becomes master and stores the stake as "Bet".
        Assert.True(PUNMenu.IsCreater);
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.Equal(500, PhotonNetwork.room.customProperties["Bet"]);
        Assert.Empty(Host.GuiDrawn);

        PhotonPlayer bob = LoopbackServer.JoinAsRemote(PhotonNetwork.room.name, "Bob");
        Host.Step(2);
        // Once Bob fills the room the master numbers the players 0 and 1, closes the room and
        // sends LoadRace to every client, itself included.
        Assert.Equal(new object[] { 0, 1 }, PhotonNetwork.playerList.Select(p => p.customProperties["playerid"]));
        Assert.False(PhotonNetwork.room.open);
        Assert.Equal(PhotonTargets.All, Sent("LoadRace").Single().target);
        Assert.Equal("game1on1", Host.ActiveScene);
        Assert.Equal("Bob", Gm.PlayerUI[2].GetComponent<PlayerUI>().ProfileName.text);
        Assert.Equal(GameInfo.GetPlayerName(), Gm.PlayerUI[0].GetComponent<PlayerUI>().ProfileName.text);

        LoopbackServer.SendRpcFromRemote(bob, "ConfirmLoad");
        Host.Step(2);
        Assert.Equal(0, Sent("StartTurn").Single().args[0]);
        Assert.Equal(GameManager.Status.MyTurn, Gm.status);
        // After the first turn starts, the stake has been taken: 30000 minus 500 leaves 29500.
        Assert.Equal(29500, GameInfo.CoinAmount);
    }

    [Fact]
    public void LoadingJoinsAnOpenRoomOfTheModesSizeAndBetOrSaysItIsOffline()
    {
        // Without StartGame, Loading reports that the network is offline.
        Host.LoadScene(Scenes.First);
        Host.LoadScene("Loading");
        Host.Step();
        Assert.Equal("Your network is offline, Try again..", Host.FindObject<global::Loading>().State.text);

        Fresh();
        LoopbackServer.CreateRoomAsRemote("closed", "Ann", 2, false, Bet(500));
        LoopbackServer.CreateRoomAsRemote("four", "Bo", 4, true, Bet(500));
        LoopbackServer.CreateRoomAsRemote("rich", "Dee", 2, true, Bet(5000));
        LoopbackServer.CreateRoomAsRemote("open", "Cid", 2, true, Bet(500));
        // Only "open" is open, sized for two and staked at 500, so the client joins it and is not
        // master.
        Loading(GameInfo.GameMode.PvPMode);
        Assert.Equal("open", PhotonNetwork.room.name);
        Assert.False(PhotonNetwork.isMasterClient);
        Assert.Equal("Entered room, Waiting for opponent...", Host.FindObject<global::Loading>().State.text);
    }

    [Fact]
    public void AFailedJoinSearchesAgainAndANameClashRetries()
    {
        StartGame();
        for (int i = 0; i < 100; i++) LoopbackServer.CreateRoomAsRemote("realLudoroom" + i, "R" + i, 2, false);
        LoopbackServer.CreateRoomAsRemote("late", "Ann", 2, true, Bet(500));
        GameInfo.gGameMode = GameInfo.GameMode.PvPMode;
        Host.LoadScene("Loading");
        // The only open room closes after Loading starts, so the join fails and the search runs
        // again.
        LoopbackServer.Rooms.Single(r => r.name == "late").open = false;
        Host.Step(6);
        Assert.True(PhotonNetwork.inRoom);
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.StartsWith("realLudoroom", PhotonNetwork.room.name);
        // 100 closed rooms, plus "late", plus the one room the client created with the shared name
        // prefix.
        Assert.Equal(102, LoopbackServer.Rooms.Count);
    }

    [Fact]
    public void TheMasterRenumbersOnLeavesAndBackOrARoomJoinerMovesBetweenRooms()
    {
        Loading(GameInfo.GameMode.Player4Mode);
        PhotonPlayer ann = LoopbackServer.JoinAsRemote(PhotonNetwork.room.name, "Ann");
        PhotonPlayer bob = LoopbackServer.JoinAsRemote(PhotonNetwork.room.name, "Bob");
        Host.Step(2);
        Assert.Equal(1, ann.customProperties["playerid"]);
        LoopbackServer.LeaveAsRemote(ann);
        Host.Step(2);
        // After Ann leaves, the master renumbers the remaining two players as 0 and 1. The room is
        // not full, so the scene stays on Loading.
        Assert.Equal(new object[] { 0, 1 }, PhotonNetwork.playerList.Select(p => p.customProperties["playerid"]));
        Assert.Equal("Loading", Host.ActiveScene);

        Host.FindObject<global::Loading>().OnClickBack();
        Assert.False(PhotonNetwork.inRoom);
        Assert.Equal("SelectMode", Host.ActiveScene);
        Host.Step(3);
        LoopbackServer.CreateRoomAsRemote("friends", "Cid", 4);
        RoomJoiner joiner = Scenes.Add<RoomJoiner>(Scenes.Obj("Join"));
        joiner.RoomName = "friends";
        joiner.Join();
        Host.Step(2);
        Assert.Equal("friends", PhotonNetwork.room.name);
    }

    [Fact]
    public void RollsMovesTurnsAndCapturesGoBothWaysAndOnlyAnOfferedTokenMoves()
    {
        PhotonPlayer bob = Match(false, 0)[1];
        Place(0, 0, 10);
        Gm.FinishedRollDice(3);
        // Token 1 is in base and cannot use a 3, so the tap is ignored and token 0, the only legal
        // token, moves by itself.
        Host.Tap(Gm.players[0].units[1].gameObject);
        Host.RunSeconds(3);
        Assert.Equal(-1, Gm.players[0].currentPosOfUnit[1]);
        // ShowRoll carries the player id and the number, and ShowMoveUnit adds the unit and a
        // flag. StartTurn passes the dice to id 1, and this client waits with status None.
        Assert.Equal(new object[] { 0, 3 }, Sent("ShowRoll").Single().args);
        Assert.Equal(new object[] { 0, 0, 3, false }, Sent("ShowMoveUnit").Single().args);
        Assert.Equal(1, Sent("StartTurn").Single().args[0]);
        Assert.Equal(GameManager.Status.None, Gm.status);

        // Bob is id 1 and is drawn on local seat 2: his die shows a six and his unit 2 leaves base
        // to index 0.
        LoopbackServer.SendRpcFromRemote(bob, "ShowRoll", 1, 6);
        LoopbackServer.SendRpcFromRemote(bob, "ShowMoveUnit", 1, 2, 1, false);
        Host.RunSeconds(2);
        Assert.Equal("dice6", Gm.PlayerUI[2].GetComponent<PlayerUI>().dButton.GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal(0, Gm.players[2].currentPosOfUnit[2]);
        Assert.Equal(Gm.routes[2].positions[0].position, Gm.players[2].units[2].transform.position);

        // Bob's CatchInfo names player 0's unit 0, which returns to base. The local capture below
        // sends 0, 1, 1 for Bob's unit 1.
        LoopbackServer.SendRpcFromRemote(bob, "CatchInfo", 1, 0, 0);
        LoopbackServer.SendRpcFromRemote(bob, "StartTurn", 0);
        Host.RunSeconds(1);
        Assert.Equal(-1, Gm.players[0].currentPosOfUnit[0]);
        Assert.Equal(GameManager.Status.MyTurn, Gm.status);

        LoopbackServer.ClearSent();
        Place(2, 1, 40);   // global 14
        Place(0, 1, 11);
        Gm.FinishedRollDice(3);
        Host.RunSeconds(3);
        // 11 plus 3 lands on global 14. The capture is sent as one CatchInfo, and the turn stays
        // here.
        Assert.Equal(new object[] { 0, 1, 1 }, Sent("CatchInfo").Single().args);
        Assert.Equal(-1, Gm.players[2].currentPosOfUnit[1]);
        Assert.Equal(GameManager.Status.MyTurn, Gm.status);
    }

    [Theory]
    [InlineData(1, new[] { 3, 0, 1, 2 })]
    [InlineData(3, new[] { 1, 2, 3, 0 })]
    public void EachDeviceSitsItsPlayerOnSeatZeroAndTheOthersInTurnOrder(int localId, int[] seats)
    {
        PhotonPlayer[] players = Match(true, localId);
        // PosPlayer maps player id to seat as (id − localId) mod 4. For localId 1, id 0 sits on
        // seat 3 and id 2 on seat 2.
        Assert.Equal(seats, PUNRaceManager.instance.PosPlayer);
        Assert.Equal("P" + (localId + 1) % 4, Gm.PlayerUI[1].GetComponent<PlayerUI>().ProfileName.text);

        // Two ids past the local one is always seat 2, straight across, so that player's move
        // shows there and seat 0 is untouched.
        int other = (localId + 2) % 4;
        LoopbackServer.SendRpcFromRemote(players[0], "StartTurn", 0);
        LoopbackServer.SendRpcFromRemote(players[other], "ShowMoveUnit", other, 0, 1, false);
        Host.RunSeconds(2);
        Assert.Equal(0, Gm.players[2].currentPosOfUnit[0]);
        Assert.All(Gm.players[0].currentPosOfUnit, p => Assert.Equal(-1, p));
    }

    [Fact]
    public void EmojiMenuAndInfoPopupWork()
    {
        PhotonPlayer bob = Match(false, 0)[1];
        EmodiManager.Instance.ToggleEmodi();
        EmodiManager.Instance.SendEmodi(7);
        Assert.Equal(new object[] { 0, 7 }, Sent("ShowEmodi").Single().args);
        Assert.False(EmodiManager.Instance.transform.GetChild(0).gameObject.activeSelf);

        LoopbackServer.SendRpcFromRemote(bob, "ShowEmodi", 1, 2);
        // Of two emojis in a row the bubble shows the later one, then hides after about four
        // seconds.
        LoopbackServer.SendRpcFromRemote(bob, "ShowEmodi", 1, 6);
        Host.Step(2);
        PlayerUI seat2 = Gm.PlayerUI[2].GetComponent<PlayerUI>();
        Assert.True(seat2.EmodiImage.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("Good game 6", seat2.EmodiImage.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Host.RunSeconds(4.1f);
        Assert.False(seat2.EmodiImage.gameObject.activeSelf);

        PopupManager popups = Host.FindObject<PopupManager>();
        popups.OnClickInfo();
        Assert.True(popups.PopInfo1v1.activeSelf);
        Assert.False(popups.PopInfo4.activeSelf);
        Host.RunSeconds(3.1f);
        Assert.False(popups.PopInfo1v1.activeSelf);
        popups.OnClickMenu();
        Assert.True(popups.Menu.activeSelf);
        popups.OnClickSetting();
        Assert.True(Host.IsLoaded("Settings"));
        popups.OnClickClose();
        Assert.False(popups.Menu.activeSelf);
        popups.OnClickExit();
        Assert.Equal("SelectMode", Host.ActiveScene);
        Assert.False(PhotonNetwork.inRoom);
    }

    [Fact]
    public void PlayersKeepTheirIdsALeaversTurnPassesOnAndTheLastOneLeftWinsThePot()
    {
        PhotonPlayer[] players = Match(true, 1);
        Assert.Equal(500, GameInfo.CoinAmount);
        // Player 0 leaves while it holds the turn, so the turn passes to id 1, the local player.
        LoopbackServer.LeaveAsRemote(players[0]);   // on its own turn
        Host.Step(2);
        Assert.Equal(1, Sent("StartTurn").Single().args[0]);
        Assert.Equal(GameManager.Status.MyTurn, Gm.status);
        LoopbackServer.LeaveAsRemote(players[2]);
        Host.Step(2);
        // A seat whose player left reads "Left": with localId 1, id 2 sits on seat 1 and id 0 on
        // seat 3.
        Assert.Equal(new[] { GameInfo.GetPlayerName(), "Left", "P3", "Left" }, Gm.PlayerUI.Select(p => p.GetComponent<PlayerUI>().ProfileName.text));
        LoopbackServer.ClearSent();
        // A 2 with every token in base passes the turn and skips id 2, who left, so it goes to id
        // 3.
        Gm.FinishedRollDice(2);
        Host.Step();
        Assert.Equal(3, Sent("StartTurn").Single().args[0]);

        LoopbackServer.LeaveAsRemote(players[3]);
        Host.RunSeconds(1.5f);
        Assert.Equal("GameOver", Host.ActiveScene);
        Assert.Equal(GameInfo.GetPlayerName(), GameOverManager.WinnerName);
        // The last player left wins: 500 held plus four stakes of 500 gives 2500.
        Assert.Equal(2500, GameInfo.CoinAmount);
    }

    [Fact]
    public void TheOwnerOfTheLastTokenHomeWinsOnBothDevicesOnlyTheWinnerIsPaidAndHomeLeavesTheRoom()
    {
        PhotonPlayer bob = Match(false, 0)[1];
        for (int u = 0; u < 3; u++) Place(2, u, 57);
        Place(2, 3, 55);
        // Bob's last token goes from 55 to 57, so both devices name P1 as winner. The local
        // player's coins stay at 500, and only its games-played count rises.
        LoopbackServer.SendRpcFromRemote(bob, "ShowMoveUnit", 1, 3, 2, true);
        Host.RunSeconds(3);
        Assert.Equal("GameOver", Host.ActiveScene);
        Assert.Equal("P1", GameOverManager.WinnerName);
        Assert.Equal(500, GameInfo.CoinAmount);
        Assert.Equal(new[] { 1, 0 }, new[] { PlayerPrefs.GetInt("TotalPlaying"), PlayerPrefs.GetInt("GameWon") });
        string played = PhotonNetwork.room.name;
        Host.FindObject<GameOverManager>().OnClickHomeButton();
        Host.Step(2);
        Host.Find("1on1").GetComponent<SelectModeCS>().OnClickThisButton();
        Host.FindObject<BettingCS>().OnClickPlayButton();
        Host.Step(3);
        // After Home, a new search creates a fresh room and does not rejoin the finished one.
        Assert.NotEqual(played, PhotonNetwork.room.name);
        Assert.True(PhotonNetwork.isMasterClient);

        Fresh();
        PlayerPrefs.SetInt("GameWon", 5);
        PlayerPrefs.SetInt("TotalPlaying", 8);
        // The statics disagree with the stored counts, and the profile shows the stored ones: 5
        // wins plus this one is 6, out of 9 games, shown as 66%.
        ProfileManager._GamesWon = 0;
        ProfileManager._totalGameplaying = 1;
        Match(false, 1);
        for (int u = 0; u < 3; u++) Place(0, u, 57);
        Place(0, 3, 55);
        Gm.StartMyTurn();
        Gm.FinishedRollDice(2);
        Host.RunSeconds(3);
        Assert.Equal(GameInfo.GetPlayerName(), GameOverManager.WinnerName);
        // Winning a two-player match: 500 held plus two stakes of 500 gives 1500.
        Assert.Equal(1500, GameInfo.CoinAmount);
        Host.LoadScene("Profile");
        Host.Step();
        ProfileManager profile = Host.FindObject<ProfileManager>();
        Assert.Equal(new[] { "6", "66%" }, new[] { profile.TGamesWon.text, profile.TWinrate.text });
    }

    [Fact]
    public void ServerTimeShowsTheOffsetAndFetchesAgain()
    {
        Match(false, 0);
        // Reads the number after "Time Offset: ", a prefix of 13 characters.
        int Offset() { return int.Parse(Host.GuiDrawn.Single(l => l.StartsWith("Time Offset: ")).Substring(13)); }
        Assert.InRange(Offset(), 4900, 5100);
        LoopbackServer.ClockAhead = 8000;
        // Moving the loopback clock to 8000 ms ahead and pressing fetch updates the shown offset
        // to match.
        Host.ClickGuiButton("fetch");
        Host.Step(2);
        Assert.InRange(Offset(), 7900, 8100);
    }

    [Fact]
    public void ANetworkCarSendsItsOwnPoseAndEasesARemoteCopyTowardTheOneReceived()
    {
        PhotonPlayer bob = Match(false, 0)[1];
        GameObject mine = Scenes.Obj("MyCar");
        Scenes.Add<PhotonView>(mine, v => { v.viewID = 10; v.ownerId = PhotonNetwork.player.ID; });
        Scenes.Add<NetworkCar>(mine).WeaponState = 2;
        mine.transform.position = new Vector3(1, 2);
        GameObject theirs = Scenes.Obj("TheirCar");
        Scenes.Add<PhotonView>(theirs, v => { v.viewID = 11; v.ownerId = bob.ID; });
        Scenes.Add<NetworkCar>(theirs);
        Host.Step(2);
        // Only the owned car is serialized: slot 0 of view 10 is its position and slot 4 its
        // WeaponState. Bob's view 11 sends nothing from here.
        Assert.Equal(new Vector3(1, 2), LoopbackServer.serialized[10][0]);
        Assert.Equal(2, LoopbackServer.serialized[10][4]);
        Assert.False(LoopbackServer.serialized.ContainsKey(11));

        LoopbackServer.SendSerializedFromRemote(bob, 11, new Vector3(10, 0), Quaternion.identity, 1f, false, 0);
        Host.Step(3);
        float x = theirs.transform.position.x;
        // After three steps the remote copy is partway toward x 10. After three seconds it is
        // within 0.1 of 10, and the local car has not moved.
        Assert.InRange(x, 0.1f, 5f);
        Host.RunSeconds(3);
        Assert.InRange(theirs.transform.position.x, 9.9f, 10f);
        Assert.Equal(new Vector3(1, 2), mine.transform.position);
    }
}

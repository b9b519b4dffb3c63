/*
 * Tests the offline game by setting its state directly, then checking token positions, whose turn
 * it is, game status and scene changes. StartOffline writes the GameInfo settings and loads the
 * scene, so every test starts with it or with a menu path that reaches the same scene. Turn hands
 * any seat the dice, Roll feeds dice results and waits for the moves, and Move feeds one number
 * and taps a token. Pos reads a route index. -1 is base and 57 is home. A token that enters its
 * home lane skips index 51, so from 48 a five goes 49, 50, 52, 53, 54.
 */
using System.Collections.Generic;
using System.Linq;
using EngineHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OfflineTests : EngineTest
{
    /// <summary>The offline scene as BettingOfflineCS's Play leaves it, for the given players and mode.</summary>
    static void StartOffline(int players, GameInfo.BetMode mode)
    {
        // The settings are written before LoadScene, so the scene finds them already set when it
        // loads.
        StartGame();
        GameInfo.gGameMode = GameInfo.GameMode.Offline;
        GameInfo.OfflinePlayers = players;
        GameInfo.gBetMode = mode;
        // All four name slots are filled even when fewer seats play. With two players seat 2 takes
        // the second name, so its winner reads "Player2".
        for (int i = 0; i < 4; i++) GameInfo.PlayerOfflineNames[i] = "Player" + (i + 1);
        Host.LoadScene("offline");
        Host.Step(2);
    }

    static void Turn(int seat)
    {
        // Sets the seat directly, so a test can skip the normal turn order.
        Gm.MyPlayerID = seat;
        Gm.StartMyTurn();
    }

    /// <summary>The dice's result, as PlayerUI hands it over, then time for the moves it makes.</summary>
    static void Roll(params int[] numbers)
    {
        // Each number is a separate die, so Roll(6, 3) gives a six and then a three. The three
        // seconds cover the move animation and any change of turn.
        foreach (int n in numbers) Gm.FinishedRollDice(n);
        Host.RunSeconds(3);
    }

    /// <summary>A roll that leaves a choice: the token is tapped, as the player would.</summary>
    static void Move(int seat, int uid, int number)
    {
        // Only one number is given, and the tap then picks the token.
        Gm.FinishedRollDice(number);
        Host.Tap(Gm.players[seat].units[uid].gameObject);
        Host.RunSeconds(3);
    }

    static int Pos(int seat, int uid) { return Gm.players[seat].currentPosOfUnit[uid]; }

    [Fact]
    public void FriendModePlaysTwoSeatsToTheWinner()
    {
        StartGame();
        Host.LoadScene("SelectMode");
        Host.Find("friendmode").GetComponent<SelectModeCS>().OnClickThisButton();
        Host.Step(2);
        Assert.Equal("offline", Host.ActiveScene);
        Assert.Equal(new[] { true, false, true, false }, Gm.players.Select(p => p.gameObject.activeSelf));
        Assert.Equal("Player2", Gm.PlayerUI[2].GetComponent<PlayerUI>().ProfileName.text);

        Host.GameLog = false;
        Dictionary<string, int> home = new Dictionary<string, int>();
        string winner = Program.PlayOffline(line =>
        {
            // Counts lines ending in "(home)" by their second word, the seat, so home["0"] is how
            // many of seat 0's tokens got home.
            if (line.EndsWith("(home)")) home[line.Split(' ')[1]] = home.GetValueOrDefault(line.Split(' ')[1]) + 1;
        });
        Host.GameLog = true;

        Assert.Equal("GameOver", Host.ActiveScene);
        // Seat 0 is Player1 and seat 2 is Player2, and the winner must have all four tokens home.
        Assert.Equal(4, home[winner == "Player1" ? "0" : "2"]);
        Assert.Equal("Win: " + winner, Host.FindObject<GameOverManager>().winner.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OfflineBettingChoosesPlayersNamesAndModeBeforePlay()
    {
        StartGame();
        Host.LoadScene("SelectMode");
        Host.Find("offline").GetComponent<SelectModeCS>().OnClickThisButton();
        Host.Step(2);
        Assert.True(Host.IsLoaded("betting"));
        Assert.False(Host.Find("Betting").activeSelf);
        BettingOfflineCS betting = Host.FindObject<BettingOfflineCS>();

        betting.OnClickPlayers(3);
        InputField[] fields = betting.PlayerList.Select(r => r.GetComponentInChildren<InputField>()).ToArray();
        // Field 1 is left alone, so that player keeps the default "Player2".
        fields[0].text = "Ann";
        fields[2].text = "Cid";
        Host.Step();
        Assert.Equal(new[] { true, true, true, false }, betting.PlayerList.Select(r => r.activeSelf));
        Assert.Equal(new[] { "Ann", "Player2", "Cid" }, GameInfo.PlayerOfflineNames.Take(3));
        Assert.Equal(new[] { "nocheck", "check", "nocheck" }, betting.PlayerCheckBoxs.Skip(2).Select(i => i.sprite.name));
        Assert.Equal(new[] { "seaticon1", "seaticon2", "seaticon3" }, betting.PlayerCheckIcons.Take(3).Select(i => i.sprite.name));

        betting.OnClickQuick();
        betting.OnClickPlayButton();
        Host.Step(2);
        Assert.Equal("offline", Host.ActiveScene);
        Assert.Equal(GameInfo.BetMode.QuickMode, GameInfo.gBetMode);
        Assert.Equal(new[] { true, true, true, false }, Gm.players.Select(p => p.gameObject.activeSelf));
        Assert.Equal("Ann", Gm.PlayerUI[0].GetComponent<PlayerUI>().ProfileName.text);

        Turn(2);
        // With three players seat 2 is the third name, "Cid". Setting bCanGoHome opens the lane
        // without a capture, and 52 plus 5 reaches home.
        Gm.bCanGoHome[2] = true;
        Place(2, 0, 52);
        Roll(5);
        Host.RunSeconds(1);
        Assert.Equal("Win: Cid", Host.FindObject<GameOverManager>().winner.text);
    }

    [Fact]
    public void DiceButtonRollsOnlyOnTheCurrentSeatsTurn()
    {
        StartOffline(2, GameInfo.BetMode.EasyMode);
        Host.Step();
        Assert.True(Gm.PlayerUI[0].GetComponent<PlayerUI>().dButton.GetComponent<Button>().interactable);
        Assert.False(Gm.PlayerUI[2].GetComponent<PlayerUI>().dButton.GetComponent<Button>().interactable);

        Gm.OnClickDice();
        Host.RunSeconds(0.6f);
        Assert.NotNull(Gm.PlayerUI[0].GetComponent<PlayerUI>().dButton.GetComponent<Image>().sprite);

        // With status None the click is ignored, so the dice animator stays off.
        Gm.status = GameManager.Status.None;
        Gm.OnClickDice();
        Assert.False(Gm.PlayerUI[0].GetComponent<PlayerUI>().dAnimator.enabled);
    }

    [Fact]
    public void SixesRollAgainAndTheThirdSixEndsTheTurn()
    {
        StartOffline(2, GameInfo.BetMode.EasyMode);
        // A six keeps the turn. After two sixes the third die slot still holds -1, the empty
        // marker.
        Gm.FinishedRollDice(6);
        Gm.FinishedRollDice(6);
        Assert.Equal(GameManager.Status.MyTurn, Gm.status);
        Assert.Equal(new[] { 6, 6, -1 }, Gm.RolledNumbers);

        // The third six ends the turn at once with nothing moved.
        Gm.FinishedRollDice(6);
        Assert.Equal(2, Gm.MyPlayerID);
        Assert.All(Gm.players[0].currentPosOfUnit, p => Assert.Equal(-1, p));
    }

    [Fact]
    public void TokensLeaveBaseOnlyWithASixAndALoneLegalTokenMovesByItself()
    {
        StartOffline(2, GameInfo.BetMode.EasyMode);
        // A five with every token in base has no legal move, so the turn passes to seat 2.
        Roll(5);
        Assert.Equal(2, Gm.MyPlayerID);
        Assert.All(Gm.players[0].currentPosOfUnit, p => Assert.Equal(-1, p));

        Turn(0);
        // Two dice to spend, so the game waits and flashes every token as a candidate.
        Gm.FinishedRollDice(6);
        Gm.FinishedRollDice(3);
        Assert.Equal(GameManager.Status.WaitingMultiDice, Gm.status);
        Assert.All(Gm.players[0].units, u => Assert.True(u.GetComponent<HighlightableObject>().flashing));

        // The tap spends the six to bring token 1 out to index 0. Token 1 is then the only token
        // the three can move, so it goes on to 3 by itself.
        Host.Tap(Gm.players[0].units[1].gameObject);
        Host.RunSeconds(4);
        Assert.Equal(new[] { -1, 3, -1, -1 }, Gm.players[0].currentPosOfUnit);
        Assert.Equal(Gm.players[0].route.positions[3].position, Gm.players[0].units[1].transform.position);
        Assert.Equal(2, Gm.MyPlayerID);
    }

    [Fact]
    public void TapsPickOnlyTheCurrentSeatsTokensAndTheDieChosenAboveIt()
    {
        StartOffline(2, GameInfo.BetMode.EasyMode);
        Place(0, 0, 10);
        Place(2, 0, 10);

        // No dice are rolled yet, so this tap moves nothing.
        Host.Tap(Gm.players[0].units[0].gameObject);
        Host.RunSeconds(1);
        Assert.Equal(10, Pos(0, 0));

        Gm.FinishedRollDice(6);
        Gm.FinishedRollDice(2);
        Host.Tap(Gm.players[2].units[0].gameObject);
        Host.RunSeconds(1);
        Assert.Equal(10, Pos(2, 0));
        Assert.Equal(10, Pos(0, 0));

        // With two dice left, tapping one of this seat's tokens opens a chooser with one entry per
        // die. The third entry is hidden.
        Host.Tap(Gm.players[0].units[0].gameObject);
        Host.Step();
        UnitCS token = Gm.players[0].units[0];
        Assert.True(token.rootMessage.gameObject.activeSelf);
        Assert.Equal(new[] { 6, 2 }, new[] { token.CNum1.number, token.CNum2.number });
        Assert.False(token.CNum3.gameObject.activeSelf);

        // Choosing the 2 moves the token from 10 to 12 and clears that die to -1. The six stays.
        Host.Tap(token.CNum2.gameObject);
        Host.RunSeconds(2);
        Assert.Equal(12, Pos(0, 0));
        Assert.Equal(new[] { 6, -1, -1 }, Gm.RolledNumbers);
    }

    [Fact]
    public void LandingOnAnOpponentCapturesItAndGivesAnotherTurnButNotOnASafeSquare()
    {
        StartOffline(2, GameInfo.BetMode.EasyMode);
        Place(0, 0, 10);
        Place(2, 0, 40);   // global 14
        Roll(4);
        Assert.Equal(-1, Pos(2, 0));
        Assert.Equal(0, Gm.MyPlayerID);
        Assert.Equal(GameManager.Status.MyTurn, Gm.status);

        Place(2, 1, 34);   // safe, global 8
        Place(0, 1, 5);
        // From 5 a three lands on global 8 beside seat 2's token, and nothing is captured. The
        // turn passes, and both tokens on that square are drawn at scale 0.3.
        Move(0, 1, 3);
        Assert.Equal(34, Pos(2, 1));
        Assert.Equal(8, Pos(0, 1));
        Assert.Equal(2, Gm.MyPlayerID);
        Assert.All(new[] { Gm.players[0].units[1], Gm.players[2].units[1] }, u => Assert.Equal(0.3f, u.transform.localScale.x, 3));
    }

    [Fact]
    public void QuickAndMasterEnterTheHomeLaneOnlyAfterACapture()
    {
        StartOffline(2, GameInfo.BetMode.EasyMode);
        Place(0, 0, 48);
        Roll(5);
        Assert.Equal(54, Pos(0, 0));

        Fresh();
        // In quick mode without a capture the token goes round the loop instead: 49, 50, 51, 0, 1.
        StartOffline(2, GameInfo.BetMode.QuickMode);
        Place(0, 0, 48);
        Roll(5);
        Assert.Equal(1, Pos(0, 0));

        Turn(0);
        Place(0, 2, 47);
        Move(0, 2, 4);
        Assert.Equal(51, Pos(0, 2));

        Turn(0);
        Place(0, 1, 44);
        Place(2, 0, 20);   // global 46, the square token 1 reaches with a 2
        // The capture at global 46 opens the lane, so the next five goes 47, 48, 49, 50, 52.
        Move(0, 1, 2);
        Assert.Equal(-1, Pos(2, 0));
        Assert.True(Gm.bCanGoHome[0]);
        Move(0, 1, 5);
        Assert.Equal(52, Pos(0, 1));

        Turn(0);
        Move(0, 2, 2);   // from square 51 straight into the lane
        Assert.Equal(53, Pos(0, 2));
        Assert.Equal(Gm.players[0].route.positions[53].position, Gm.players[0].units[2].transform.position);
    }

    [Fact]
    public void TheHomeLaneNeedsTheExactNumberAndReachingHomePlaysTheEffectAndGivesAnotherTurn()
    {
        StartOffline(2, GameInfo.BetMode.EasyMode);
        Place(0, 0, 53);
        Roll(2);
        Assert.Equal(55, Pos(0, 0));
        Assert.Equal(Gm.players[0].route.positions[55].position, Gm.players[0].units[0].transform.position);

        Turn(0);
        // 55 plus 3 would overshoot 57, so the token stays put and the turn passes.
        Roll(3);
        Assert.Equal(55, Pos(0, 0));
        Assert.Equal(2, Gm.MyPlayerID);

        Turn(0);
        // An exact 2 lands on 57. Reaching home keeps the turn, and the win effect is removed
        // after three seconds.
        Roll(2);
        Assert.Equal(57, Pos(0, 0));
        Assert.Equal(1, Gm.players[0].FinishUnits());
        Assert.Equal(0, Gm.MyPlayerID);
        Assert.NotNull(Gm.players[0].units[0].GetComponentInChildren<WinEffectCS>());
        Host.RunSeconds(3);
        Assert.Null(Gm.players[0].units[0].GetComponentInChildren<WinEffectCS>());
    }

    [Fact]
    public void TheFourthSeatReachesHomeWithoutError()
    {
        StartOffline(4, GameInfo.BetMode.EasyMode);
        Turn(3);
        Place(3, 2, 55);
        Roll(2);
        Assert.Equal(57, Pos(3, 2));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MasterTokensJoinOnOneSquareAndAJointBlocksOthers()
    {
        StartOffline(2, GameInfo.BetMode.MasterMode);
        Place(0, 0, 12);
        Place(0, 1, 10);
        Move(0, 1, 2);
        Assert.True(Gm.players[0].units[0].JointToken > 0);
        Assert.Equal(Gm.players[0].units[0].JointToken, Gm.players[0].units[1].JointToken);

        Turn(2);
        Place(2, 0, 34);   // global 8, behind the joint on global 12
        // Seat 2's five steps from global 8 would cross the pair on global 12, so the move is
        // refused and the turn passes.
        Roll(5);
        Assert.Equal(34, Pos(2, 0));
        Assert.Equal(0, Gm.MyPlayerID);

        // Moving one token of the pair moves both: 12 plus 4 puts tokens 0 and 1 on 14.
        Move(0, 0, 4);
        Assert.Equal(new[] { 14, 14 }, new[] { Pos(0, 0), Pos(0, 1) });
    }

    [Fact]
    public void AMasterJointBlocksAcrossTheLoopsStartAndALaneEntryChecksOnlyTheSquaresItWalks()
    {
        StartOffline(4, GameInfo.BetMode.MasterMode);
        Place(0, 1, 1);
        Place(0, 2, 1);
        Gm.players[0].units[1].JointToken = Gm.players[0].units[2].JointToken = 1;
        Turn(1);
        Place(1, 0, 10);   // global 49, the joint on global 1 four squares on
        // From global 49 the path 50, 51, 0, 1, 2 crosses the pair on global 1 after wrapping
        // round the loop, so the move is refused.
        Roll(5);
        Assert.Equal(10, Pos(1, 0));
        Assert.Equal(2, Gm.MyPlayerID);

        Place(1, 1, 12);   // global 51, which a token entering seat 0's lane skips
        Place(1, 2, 12);
        Gm.players[1].units[1].JointToken = Gm.players[1].units[2].JointToken = 12;
        Turn(0);
        Gm.bCanGoHome[0] = true;
        Place(0, 0, 48);
        // Seat 0 enters its lane along 49, 50, 52, 53, 54 and never stands on 51, so the pair
        // there does not block it.
        Roll(5);
        Assert.Equal(54, Pos(0, 0));
    }

    [Fact]
    public void ALoneMasterTokenStillEntersAHomeWhereTwoTokensPaired()
    {
        StartOffline(2, GameInfo.BetMode.MasterMode);
        Gm.bCanGoHome[0] = true;
        Place(0, 0, 57);
        Place(0, 1, 56);
        Place(0, 2, 55);
        Move(0, 1, 1);
        Assert.Equal(57, Gm.players[0].units[1].JointToken);

        Turn(0);
        Move(0, 2, 2);
        Assert.Equal(57, Pos(0, 2));
    }

    [Fact]
    public void AMasterJointPairEntersHomeTogetherAndEndsTheGame()
    {
        StartOffline(2, GameInfo.BetMode.MasterMode);
        Gm.bCanGoHome[0] = true;
        Place(0, 0, 57);
        Place(0, 1, 57);
        Place(0, 2, 56);
        Place(0, 3, 54);
        Move(0, 3, 2);
        Assert.Equal(56, Gm.players[0].units[3].JointToken);

        Turn(0);
        Gm.FinishedRollDice(2);
        Host.Tap(Gm.players[0].units[2].gameObject);
        Host.RunSeconds(0.8f);
        // Two tokens are already home, so the arriving token takes the third child slot of the
        // home square. The game then ends.
        Assert.Equal(Gm.routes[0].positions[57].GetChild(2).position, Gm.players[0].units[2].transform.position);
        Host.RunSeconds(1.5f);
        Assert.Equal("GameOver", Host.ActiveScene);
        Assert.Equal("Player1", GameOverManager.WinnerName);
    }

    [Theory]
    [InlineData(2, new[] { 2, 0 })]
    [InlineData(3, new[] { 1, 2, 0 })]
    [InlineData(4, new[] { 1, 2, 3, 0 })]
    public void TurnsGoRoundTheSeatsInPlay(int players, int[] order)
    {
        StartOffline(players, GameInfo.BetMode.EasyMode);
        foreach (int next in order)
        {
            // Every token is in base, so Roll(1) can only pass the turn. The next seat follows the
            // order of the seats in play.
            Roll(1);
            Assert.Equal(next, Gm.MyPlayerID);
        }
    }

    [Fact]
    public void ClassicEndsWhenAllFourAreHomeAndNamesTheirOwnerAfterTheTurnMoves()
    {
        StartOffline(2, GameInfo.BetMode.EasyMode);
        Turn(2);
        for (int u = 0; u < 3; u++) Place(2, u, 57);
        Place(2, 3, 55);
        Gm.FinishedRollDice(2);
        Host.RunSeconds(0.9f);
        Assert.Equal(57, Pos(2, 3));
        Assert.Equal(2, Gm.MyPlayerID);
        // With nothing left to move, the 1 passes the turn to seat 0. The winner is still Player2,
        // the owner of the finished tokens.
        Gm.FinishedRollDice(1);
        Assert.Equal(0, Gm.MyPlayerID);
        Host.RunSeconds(2);
        Assert.Equal("GameOver", Host.ActiveScene);
        Assert.Equal("Player2", GameOverManager.WinnerName);
    }

    [Fact]
    public void QuickEndsWithTheFirstTokenHome()
    {
        StartOffline(2, GameInfo.BetMode.QuickMode);
        Gm.bCanGoHome[0] = true;
        // Quick mode ends with the first token home, not all four.
        Place(0, 0, 52);
        Roll(5);
        Host.RunSeconds(2);
        Assert.Equal("GameOver", Host.ActiveScene);
        Assert.Equal("Player1", GameOverManager.WinnerName);
    }
}

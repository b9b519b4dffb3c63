/*
 * Runs WebManager against a local BackendServer. xUnit calls the constructor anew for each test;
 * it starts the game and points the static HostUrl and rootDir at the backend, and Dispose stops
 * the backend afterwards. The tests read the backend's users and received form fields straight
 * after each call. Done builds callbacks that append a label to a shared list, so the list's order
 * shows which success or failure callbacks ran.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EngineHost;
using UnityEngine;
using Xunit;

public class WebTests : EngineTest, IDisposable
{
    readonly BackendServer backend = new BackendServer();
    readonly List<string> done = new List<string>();
    readonly WebManager web;

    public WebTests()
    {
        StartGame();
        WebManager.HostUrl = backend.ApiUrl;
        WebManager.rootDir = backend.UploadsUrl;
        web = WebManager.SharedInstance();
    }

    public void Dispose() { backend.Dispose(); }

    Action Done(string what) { return () => done.Add(what); }

    [Fact]
    public void SignUpAndLogInSucceedOnlyWithAFreeNameAndTheRightPassword()
    {
        web.SendSignUpData("ann", "pw1", "ann@example.com", Done("signup"));
        // The third argument is stored as the user's DeviceId, and a successful signup saves
        // Registered = 1.
        Assert.Equal("ann@example.com", backend.Users["ann"].DeviceId);
        Assert.Equal(1, PlayerPrefs.GetInt("Registered"));
        // Clearing prefs first lets the next check show that a failed signup does not set
        // Registered.
        PlayerPrefs.DeleteAll();
        web.SendSignUpData("ann", "pw2", "other@example.com", Done("second signup"), Done("name taken"));
        Assert.False(PlayerPrefs.HasKey("Registered"));
        Assert.Equal("pw1", backend.Users["ann"].Password);

        // A wrong password and an unknown name each call only their failure callback, as the final
        // list shows.
        web.SendLoginData("ann", "wrong", Done("wrong password"), Done("refused"));
        web.SendLoginData("bob", "pw1", Done("unknown user"), Done("unknown"));
        Assert.False(web.bLogedIn);
        web.SendLoginData("ann", "pw1", Done("login"));
        Assert.True(web.bLogedIn);
        Assert.Equal("ann", GameInfo.PlayerName);
        Assert.Equal(new[] { "signup", "name taken", "refused", "unknown", "login" }, done);

        // A space and the characters & # + survive the form encoding: the stored name and password
        // match exactly.
        web.SendSignUpData("Cy Lee", "p&ss#1+", "cy@example.com");
        Assert.Equal("p&ss#1+", backend.Users["Cy Lee"].Password);
        // Signup also posts a balance, here the starting 1000.
        Assert.Equal("1000", backend.Received("register").Last()["balance"]);
        web.SendLoginData("Cy Lee", "p&ss#1+", Done("cy"));
        Assert.Equal("Cy Lee", GameInfo.PlayerName);
    }

    [Fact]
    public void ServerErrorsAndAnUnreachableServerCallTheFailureCallbacks()
    {
        web.SendSignUpData("ann", "", "ann@example.com", Done("signup"), Done("signup error"));
        web.SendLoginData("", "pw", Done("login"), Done("login error"));
        // With the backend stopped, the server cannot be reached, and the failure callbacks still
        // run.
        backend.Dispose();
        web.SendSignUpData("bob", "pw", "bob@example.com", Done("signup"), Done("signup offline"));
        web.SendLoginData("bob", "pw", Done("login"), Done("login offline"));
        Assert.Equal(new[] { "signup error", "login error", "signup offline", "login offline" }, done);
        Assert.False(web.bLogedIn);
    }

    [Fact]
    public void ReportsReachTheBackendWithEachField()
    {
        web.SendSignUpData("ann", "pw", "ann@example.com");
        web.userName = "ann";
        web.userLevel = 3;
        web.userBalance = 1200;
        web.UpdateUserInfo();
        Assert.Equal("1200", backend.Users["ann"].Info["balance"]);
        Assert.Equal("3", backend.Users["ann"].Info["level"]);

        web.bet = 50;
        web.rewardAmount = 75;
        web.UpdateSlotActionInfo();
        web.purchaseAmount = 4500;
        web.transactionId = 9;
        web.UpdatePurchaseActionInfo();
        web.rewardCollected = 2;
        web.UpdateRewardActionInfo();
        // Each report posts the public fields as strings; username comes from the userName set
        // above.
        Assert.Equal(new[] { "ann", "50", "75" }, new[] { "username", "bet", "rewardamount" }.Select(k => backend.Received("updateslotaction")[0][k]));
        Assert.Equal(new[] { "4500", "9" }, new[] { "purchaseamount", "transactionid" }.Select(k => backend.Received("updatepurchaseaction")[0][k]));
        Assert.Equal("2", backend.Received("updaterewardaction")[0]["rewardcollected"]);
    }

    [Fact]
    public void GameDataAndTheLobbyPromoAndSlotImagesArriveAfterTheirDelays()
    {
        web.SendDownloadGameData();
        web.SendForgotEmail("ann@example.com");
        Assert.Equal("Brevity", backend.Received("downloadgamedata")[0]["game"]);
        Assert.Equal("ann@example.com", backend.Received("forgot")[0]["email"]);

        web.SendGetLobbyData();
        web.SendGetPromoData();
        web.SendSlotData();
        // The lobby and promo images are set at once; the lobby image is 64 pixels wide.
        Assert.Equal(64, ((Texture2D)web.lobbyTexture.mainTexture).width);
        Assert.NotNull(web.promoTexture.mainTexture);
        Assert.Null(web.FadeTexture[1].mainTexture);
        // Slot images arrive about a second apart: a fade image after just over one second, a
        // falling image after two, and the 32-pixel-high reel texture after three.
        Host.RunSeconds(1.05f);
        Assert.NotNull(web.FadeTexture[1].mainTexture);
        Assert.Null(web.FallingTexture[0].mainTexture);
        Host.RunSeconds(1f);
        Assert.NotNull(web.FallingTexture[1].mainTexture);
        Assert.Null(web.ReelMaterial.mainTexture);
        Host.RunSeconds(1f);
        Assert.Equal(32, ((Texture2D)web.ReelMaterial.mainTexture).height);
        Assert.Empty(Host.Errors);
    }
}

/*
 * Drives the menu, betting, help, settings, profile and dice-store screens through the same click
 * handlers their buttons call, then checks which scenes are loaded or active, the GameInfo
 * statics, the texts filled from PlayerPrefs and the audio state. Objects are reached by name with
 * On, or as the last or a numbered child of a screen's root when they are back buttons. The
 * helpers chain navigation: ModeSelect opens mode selection from a started game, OnlineBetting
 * goes on to the betting screen, and OpenDiceStore opens the store. Host.Step and Host.RunSeconds
 * sit between a click and the assertions that depend on a scene load or timed work.
 */
using System;
using System.Linq;
using EngineHost;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    /// <summary>
    /// Takes the first T on the named object; if Host.Find gives null, the GetComponent call throws
    /// a NullReferenceException.
    /// </summary>
    static T On<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }

    /// <summary>
    /// The single step after the Free click lets the mode-select scene load, so the "1on1" and
    /// "4players" buttons exist for the callers.
    /// </summary>
    static void ModeSelect()
    {
        StartGame();
        Host.FindObject<UIMenuManager>().OnClickFreeButton();
        Host.Step();
    }

    [Fact]
    public void MenuButtonsLoadScenesOpenOverlaysRateAndQuit()
    {
        StartGame();
        On<UIButtonCS>("Settings").OnClickSettingButton();
        Assert.True(Host.IsLoaded("Settings"));
        Assert.Equal("Settings", GameInfo.currentSceneName);
        // GetChild(4) relies on the back button being the fifth child of the settings root;
        // reordering that scene's children breaks this line.
        Host.FindObject<SettingCS>().transform.GetChild(4).GetComponent<UIButtonCS>().OnClickBackButton();
        Assert.False(Host.IsLoaded("Settings"));
        Assert.Equal("-", GameInfo.currentSceneName);

        On<UIButtonCS>("Coins").OnClickPurchaseCoins();
        Assert.True(Host.IsLoaded("PurchaseCoins"));
        On<UIButtonCS>("Diamonds").OnClickPurchaseDiamond();
        Assert.True(Host.IsLoaded("PurchaseDiamonds"));
        On<UIButtonCS>("DiceStore").OnClickDiceStoreButton();
        Assert.True(Host.IsLoaded("DiceStore"));
        // Coins, diamonds and the dice store open on top of the first scene, which stays loaded
        // throughout.
        Assert.True(Host.IsLoaded(Scenes.First));

        On<UIButtonCS>("RateUs").OnClickRateUsButton();
        Assert.StartsWith("market://details?id=", Host.OpenedUrls.Single());
        // The quit request is checked only after a step, since the key press is seen by code that
        // runs during that step.
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.True(Host.QuitRequested);

        // Unlike the overlays above, this handler leaves Profile as the only loaded scene.
        On<UIButtonCS>("Profile").OnClickThisButton();
        Assert.Equal(new[] { "Profile" }, Host.LoadedScenes);
    }

    [Fact]
    public void ModeButtonsOpenBettingOnceAndNotOverAnOverlayOrTheDiceStore()
    {
        ModeSelect();
        // OnClickProfile opens Profile over mode selection; after the step it is the active scene
        // and the mode button below must do nothing.
        On<UIButtonCS>("Profile").OnClickProfile();
        Host.Step();
        Assert.Equal("Profile", Host.ActiveScene);
        On<SelectModeCS>("1on1").OnClickThisButton();
        Assert.False(Host.IsLoaded("betting"));

        // The last child of the profile root is taken as its back button; Transform enumerates a
        // copy of the child list.
        Host.FindObject<ProfileManager>().transform.Cast<Transform>().Last().GetComponent<UIButtonCS>().OnClickBackButton();
        On<UIButtonCS>("DiceStore").OnClickDiceStoreButton();
        Host.Step();
        // With the dice store open the click still records Player4Mode but must not open betting.
        On<SelectModeCS>("4players").OnClickThisButton();
        Assert.False(Host.IsLoaded("betting"));
        Assert.Equal(GameInfo.GameMode.Player4Mode, GameInfo.gGameMode);

        Host.FindObject<DiceStoreManager>().transform.Cast<Transform>().Last().GetComponent<UIButtonCS>().OnClickBackButton();
        On<SelectModeCS>("1on1").OnClickThisButton();
        // Clicking twice must still load betting only once, so exactly SelectMode and betting
        // remain loaded.
        On<SelectModeCS>("1on1").OnClickThisButton();
        Assert.Equal(GameInfo.GameMode.PvPMode, GameInfo.gGameMode);
        Assert.Equal(new[] { "SelectMode", "betting" }, Host.LoadedScenes);
        Host.Step();
        Assert.Equal("betting", Host.ActiveScene);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Any mode other than PvPMode clicks "4players"; the step lets the betting scene load before
    /// BettingCS is looked up.
    /// </summary>
    static BettingCS OnlineBetting(GameInfo.GameMode mode)
    {
        ModeSelect();
        On<SelectModeCS>(mode == GameInfo.GameMode.PvPMode ? "1on1" : "4players").OnClickThisButton();
        Host.Step();
        return Host.FindObject<BettingCS>();
    }

    [Fact]
    public void OnlineBettingShowsTheModesPanelAndPlaysOrAsksForCoins()
    {
        BettingCS betting = OnlineBetting(GameInfo.GameMode.Player4Mode);
        Assert.True(betting.fourPanel.activeSelf);
        Assert.False(betting.pvpPanel.activeSelf);
        Assert.False(Host.Find("BettingOffline").activeSelf);

        betting.OnClickMaster();
        Assert.Equal(GameInfo.BetMode.MasterMode, GameInfo.gBetMode);
        // In master mode the middle bet-mode button is the only one not interactable.
        Assert.Equal(new[] { true, false, true }, betting.BetButtons.Select(b => b.interactable));
        betting.OnClickHelp3();
        Assert.True(Host.IsLoaded("Helping"));
        // The third help button selects mode index 2, as the index is zero-based.
        Assert.Equal(2, HelpManager.SelectedMode);

        betting.OnClickPlayButton();
        Assert.Equal("Loading", Host.ActiveScene);
    }

    [Fact]
    public void BetAmountsStepStopAtTheEndsAndAreDimmedAboveTheCoins()
    {
        BettingCS betting = OnlineBetting(GameInfo.GameMode.PvPMode);
        Assert.False(betting.fourPanel.activeSelf);
        betting.OnClickMinusBet();
        Assert.Equal("500", betting.betAmount.text);
        Assert.Equal(255f, betting.betAmount.color.a, 3);

        betting.OnClickPlusBet();
        betting.OnClickPlusBet();
        // Two steps up from 500 reach 25K, which is above the coins, so the amount is dimmed.
        Assert.Equal("25K", betting.betAmount.text);
        Assert.Equal(25000, GameInfo.gBetAmount);
        Assert.Equal(0.3f, betting.betAmount.color.a, 3);
        for (int i = 0; i < 5; i++) betting.OnClickPlusBet();
        Assert.Equal("3M", betting.betAmount.text);

        // A bet the coins cannot cover opens AddingCoin on top of betting instead of playing.
        betting.OnClickPlayButton();
        Assert.True(Host.IsLoaded("AddingCoin"));
        Assert.True(Host.IsLoaded("betting"));

        betting.OnClickQuick();
        Assert.Equal("500", betting.betAmount.text);
        Assert.Equal(GameInfo.BetMode.QuickMode, GameInfo.gBetMode);
        betting.OnClickCloseButton();
        Assert.Equal("SelectMode", Host.ActiveScene);
    }

    [Fact]
    public void HelpLightsTheSelectedModeAndSwitches()
    {
        StartGame();
        // SelectedMode is set before Helping loads so the help screen lights mode 1 when it opens.
        HelpManager.SelectedMode = 1;
        Host.LoadScene("Helping");
        Host.Step();
        HelpManager help = Host.FindObject<HelpManager>();
        // A mode counts as lit when its image alpha is above 1 and the Text on its second child is
        // enabled; unlit modes sit at 0.2.
        Func<int, bool> lit = m => help.Modes[m].GetComponent<Image>().color.a > 1f && help.Modes[m].transform.GetChild(1).GetComponent<Text>().enabled;
        Assert.Equal(new[] { false, true, false }, new[] { 0, 1, 2 }.Select(lit));
        Assert.Equal(0.2f, help.Modes[0].GetComponent<Image>().color.a, 3);

        help.OnClickMasterMode();
        Assert.Equal(new[] { false, false, true }, new[] { 0, 1, 2 }.Select(lit));
        help.OnClickClassic();
        Assert.Equal(new[] { true, false, false }, new[] { 0, 1, 2 }.Select(lit));
    }

    [Fact]
    public void SettingsSwitchFlagsSpritesSoundAndMusic()
    {
        StartGame();
        On<UIButtonCS>("Settings").OnClickSettingButton();
        Host.Step();
        AudioController audio = AudioController.SharedInstance();
        Assert.True(audio.MusicSource.isPlaying);

        // Each toggle flips its flag once: sound and music start on, notification and vibration
        // start off, giving false, false, true, true.
        foreach (string name in new[] { "Sound", "Music", "Notification", "Vibration" }) On<ToggleButtonCS>(name).OnClickThisButton();
        Host.Step();
        Assert.Equal(new[] { false, false, true, true }, new[] { GameInfo.SoundOn, GameInfo.MusicOn, GameInfo.NotificationOn, GameInfo.VibrationOn });
        Assert.Equal("SoundOff", On<Image>("Sound").sprite.name);
        Assert.Equal("NotificationOn", On<Image>("Notification").sprite.name);
        Assert.False(audio.MusicSource.isPlaying);

        // SoundSource is stopped first because a stub AudioSource stays playing until Stop, so the
        // check shows the button sound was not started with sound off.
        audio.SoundSource.Stop();
        audio.PlayButtonSound();
        Assert.False(audio.SoundSource.isPlaying);
        On<ToggleButtonCS>("Sound").OnClickThisButton();
        audio.PlayDiceRollSound();
        Assert.True(audio.SoundSource.isPlaying);
        Assert.Equal(audio.DiceRollSound, audio.SoundSource.clip);
    }

    [Fact]
    public void ProfileShowsTheRecordAndTheRefusedSignInChangesNothing()
    {
        StartGame();
        // The record is stored before the profile opens so the manager reads these values when it
        // loads.
        PlayerPrefs.SetString("PlayerName", "Guest77");
        PlayerPrefs.SetInt("TotalEarning", 4000);
        PlayerPrefs.SetInt("GameWon", 3);
        PlayerPrefs.SetInt("2Wins", 2);
        PlayerPrefs.SetInt("4Wins", 1);
        PlayerPrefs.SetInt("TotalPlaying", 4);
        GameInfo.CoinAmount = 1500;
        On<UIButtonCS>("Profile").OnClickProfile();
        Host.Step();
        ProfileManager profile = Host.FindObject<ProfileManager>();
        // The win rate is 3 games won out of 4 played, 0.75, shown as "75%"; current gold repeats
        // CoinAmount 1500.
        Assert.Equal(new[] { "Guest77", "1500", "0", "1", "4000", "1500", "3", "75%", "2", "1" },
            new[] { profile.ProfileName, profile.TCoin, profile.TDiamond, profile.TLevel, profile.TTotalEarning, profile.TCurrentGold,
                profile.TGamesWon, profile.TWinrate, profile.TWins1vs1, profile.TWins4 }.Select(t => t.text));

        // Three login entry points each count one attempt; with the login refused, the flag, the
        // FB button and the shown name stay as they were.
        int attempts = FacebookController.Instance.loginAttempts;
        profile.OnClickFBLogin();
        Host.FindObject<UIMenuManager>().OnClickFBButton();
        On<UIButtonCS>("Coins").OnClickFBLogin();
        Host.Step();
        Assert.Equal(attempts + 3, FacebookController.Instance.loginAttempts);
        Assert.False(GameInfo.bFBLogined);
        Assert.True(profile.FBButton.activeSelf);
        Assert.Equal("Guest77", profile.ProfileName.text);
    }

    static DiceStoreManager OpenDiceStore()
    {
        On<UIButtonCS>("DiceStore").OnClickDiceStoreButton();
        Host.Step();
        return Host.FindObject<DiceStoreManager>();
    }

    [Fact]
    public void DiceStoreRollsOnceADayFillsTheNextSlotAndOpensThePrize()
    {
        StartGame();
        DiceStoreManager store = OpenDiceStore();
        store.OnClickDiceRoll();
        // Running 0.6 seconds lets the roll finish; the first face then appears in slot 0 and on
        // the roll button.
        Host.RunSeconds(0.6f);
        Assert.StartsWith("face", store.DiceImages[0].sprite.name);
        Assert.Equal(store.DiceImages[0].sprite, store.DiceRollButton.GetComponent<Image>().sprite);

        // A second roll on the same day fills no slot.
        store.OnClickDiceRoll();
        Host.RunSeconds(0.6f);
        Assert.Null(store.DiceImages[1].sprite);

        store.OnClickPrize();
        Assert.True(Host.IsLoaded("Prize"));
    }

    [Fact]
    public void TheNextDayRollsTheNextSlotAndAReturnRestoresTheFaces()
    {
        StartGame();
        DiceStoreManager store = OpenDiceStore();
        store.OnClickDiceRoll();
        Host.RunSeconds(0.6f);
        // Moving LastDay back by one makes the stored last roll look a day old, so the next roll
        // is allowed and fills slot 1.
        PlayerPrefs.SetInt("LastDay", PlayerPrefs.GetInt("LastDay") - 1);
        store.OnClickDiceRoll();
        Host.RunSeconds(0.6f);
        Sprite[] faces = { store.DiceImages[0].sprite, store.DiceImages[1].sprite };
        Assert.All(faces, f => Assert.StartsWith("face", f.name));

        store.transform.Cast<Transform>().Last().GetComponent<UIButtonCS>().OnClickBackButton();
        // Reopening the store must restore the stored faces from the earlier rolls.
        store = OpenDiceStore();
        Assert.Equal(faces.Select(f => f.name), store.DiceImages.Take(2).Select(i => i.sprite.name));
        Assert.Null(store.DiceImages[2].sprite);

        // DiceImages has three entries, as the final comparison shows, so the fourth day's roll
        // lands in slot 2 again and replaces the third face.
        for (int day = 3; day <= 4; day++)
        {
            PlayerPrefs.SetInt("LastDay", PlayerPrefs.GetInt("LastDay") - 1);
            store.OnClickDiceRoll();
            Host.RunSeconds(0.6f);
            Assert.Equal(store.DiceRollButton.GetComponent<Image>().sprite, store.DiceImages[2].sprite);
        }
        Sprite third = store.DiceImages[2].sprite;
        store.transform.Cast<Transform>().Last().GetComponent<UIButtonCS>().OnClickBackButton();
        store = OpenDiceStore();
        Assert.Equal(faces.Select(f => f.name).Append(third.name), store.DiceImages.Select(i => i.sprite.name));
    }

    [Fact]
    public void SmallPartsBobHoldTheListAndColourTheirText()
    {
        GameObject hand = Scenes.Obj("Hand");
        Scenes.Add<HandAnim>(hand);
        float y = hand.transform.position.y;
        // Over 0.35 seconds the hand rises by 10 units and is back at its start after 0.3 more;
        // once inactive it stays put.
        Host.RunSeconds(0.35f);
        Assert.Equal(y + 10, hand.transform.position.y, 3);
        Host.RunSeconds(0.3f);
        Assert.Equal(y, hand.transform.position.y, 3);
        hand.SetActive(false);
        Host.RunSeconds(1f);
        Assert.Equal(y, hand.transform.position.y, 3);

        GameObject list = Scenes.Obj("List");
        ScrollRect scroll = Scenes.Add<ScrollRect>(list);
        var button = Scenes.Add<ExitGames.UtilityScripts.ButtonInsideScrollList>(Scenes.Obj("Item", list));
        // A step runs before pressing so anything the button sets up in its first frame is in
        // place; pressing disables the ScrollRect and releasing enables it again.
        Host.Step();
        ((IPointerDownHandler)button).OnPointerDown(new PointerEventData());
        Assert.False(scroll.enabled);
        ((IPointerUpHandler)button).OnPointerUp(new PointerEventData());
        Assert.True(scroll.enabled);

        var text = Scenes.Add<ExitGames.UtilityScripts.TextButtonTransition>(Scenes.Obj("Label"));
        // Hovering turns the label's text black and leaving turns it white.
        text.OnPointerEnter(new PointerEventData());
        Assert.Equal(Color.black, text.GetComponent<Text>().color);
        text.OnPointerExit(new PointerEventData());
        Assert.Equal(Color.white, text.GetComponent<Text>().color);
    }
}

// Starts the game as the engine's player would: registers the scenes, loads the first one, runs
// frames and plays through the jobs a person would, printing what happens.
using System;
using System.Linq;
using EngineHost;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static void Say(string line) { Console.WriteLine(">> " + line); }

    public static void Main(string[] args)
    {
        Host.Reset();
        // Scenes must be registered before LoadScene can find MainMenu by name, so these three
        // calls keep this order.
        Scenes.RegisterAll();
        Host.LoadScene(Scenes.First);
        Host.Step(10);
        // Scenes.MainMenu builds MainPanel inactive, so true here means something activated it
        // during the ten frames.
        Say("loaded " + string.Join(", ", Host.LoadedScenes) + "; main panel shown: " + Host.Find("MainPanel").activeSelf);
        Host.FindObject<UIMenuManager>().OnClickFBButton();
        Say("FB pressed: signed in " + GameInfo.bFBLogined);

        Host.FindObject<UIMenuManager>().OnClickFreeButton();
        Host.Step(2);
        // A mode counts only if an object of that name exists and carries SelectModeCS; the ?.
        // keeps a missing object from throwing.
        Say("Free pressed: loaded " + Host.ActiveScene + " with modes "
            + string.Join(", ", new[] { "1on1", "4players", "offline", "friendmode" }.Where(n => Host.Find(n)?.GetComponent<SelectModeCS>() != null)));

        Host.Find("friendmode").GetComponent<SelectModeCS>().OnClickThisButton();
        Host.Step(2);
        // Indexes 0 and 1 of GameInfo.PlayerOfflineNames must exist once the friendmode press has
        // loaded the next scene, or this line throws.
        Say("friendmode pressed: loaded " + Host.ActiveScene + " for " + GameInfo.PlayerOfflineNames[0] + " and " + GameInfo.PlayerOfflineNames[1]);
        Host.GameLog = false;
        string winner = PlayOffline(Say);
        Host.GameLog = true;
        Say(winner == null ? "no winner within the time allowed" : "game over: " + winner + ", scene " + Host.ActiveScene);

        // Disposing closes the listener; the serving thread's GetContext then throws, and that
        // thread returns.
        using (BackendServer backend = new BackendServer())
        {
            // Both URLs are set before SharedInstance and before any request, so every call below
            // reaches this local server.
            WebManager.HostUrl = backend.ApiUrl;
            WebManager.rootDir = backend.UploadsUrl;
            WebManager web = WebManager.SharedInstance();
            web.SendSignUpData("ann", "secret", "ann@example.com", () => Say("signed up as ann"));
            // The backend answers 3 for a name it already holds and 0 for a wrong password, so
            // this attempt and the next are the refused cases.
            web.SendSignUpData("ann", "other", "ann2@example.com", () => Say("signed up as ann a second time"), () => Say("sign-up as ann a second time refused"));
            web.SendLoginData("ann", "wrong", () => Say("logged in with a wrong password"), () => Say("login with a wrong password refused"));
            web.SendLoginData("ann", "secret", () => Say("logged in as " + GameInfo.PlayerName));
            web.SendForgotEmail("ann@example.com");
            web.SendGetLobbyData();
            web.SendGetPromoData();
            web.SendSlotData();
            // The requests finish while the host advances 3.1 seconds; the backend's images are 64
            // by 32, so a loaded lobby image prints as 64x32.
            Host.RunSeconds(3.1f);
            Texture2D lobby = (Texture2D)web.lobbyTexture.mainTexture;
            Say("backend users: " + string.Join(", ", backend.Users.Keys) + "; lobby image " + lobby.width + "x" + lobby.height
                + ", fade " + (web.FadeTexture[0].mainTexture != null) + ", falling " + (web.FallingTexture[0].mainTexture != null)
                + ", promo " + (web.promoTexture.mainTexture != null) + ", reel " + (web.ReelMaterial.mainTexture != null));
        }
    }

    /// <summary>
    /// Plays the offline game as its players would: press the current seat's dice button, tap the
    /// first flashing token, tap the first die shown, until the game-over screen names the winner.
    /// </summary>
    public static string PlayOffline(Action<string> say, float maxSeconds = 3600f)
    {
        GameManager gm = GameManager.Instance;
        int seats = gm.players.Length;
        // Last seen position per seat and token. Starting at -1 means a token first read at -1
        // prints nothing, while any other first value prints as a move from -1.
        int[][] last = gm.players.Select(p => new int[4]).ToArray();
        for (int p = 0; p < seats; p++) for (int u = 0; u < 4; u++) last[p][u] = -1;
        // Host time, not wall time, bounds the loop; with the default 3600 the game gets an hour
        // of stepped play before null is returned.
        float end = Host.Time + maxSeconds;
        while (Host.Time < end)
        {
            if (Host.IsLoaded("GameOver"))
            {
                Host.Step(2);
                return GameOverManager.WinnerName;
            }
            // Always acts for the seat in MyPlayerID, read afresh each pass, so a change of
            // MyPlayerID switches which seat is played.
            int seat = gm.MyPlayerID;
            Player player = gm.players[seat];
            PlayerUI ui = gm.PlayerUI[seat].GetComponent<PlayerUI>();
            // The animator check keeps a second press from landing while the dice still spin.
            if (gm.status == GameManager.Status.MyTurn && ui.dButton.GetComponent<Button>().interactable && !ui.dAnimator.enabled)
            {
                gm.OnClickDice();
                // After one frame the loop waits in 0.05-second steps until the dice animator
                // stops or the game ends.
                Host.Step();
                while (ui.dAnimator.enabled && !Host.IsLoaded("GameOver")) Host.Step(1, 0.05f);
                // Scenes.Arts names the dice sprites dice1 to dice6, so Substring(4) leaves the
                // face: "dice5" gives "5".
                if (!Host.IsLoaded("GameOver")) say("seat " + seat + " rolls " + ui.dButton.GetComponent<Image>().sprite?.name.Substring(4));
            }
            else if (gm.status == GameManager.Status.WaitingMultiDice && !player.units.Any(u => u.moving))
            {
                // A shown dice message is answered before any flashing token, and nothing is
                // tapped while a token of this seat is still moving.
                UnitCS die = player.units.FirstOrDefault(u => u.rootMessage != null && u.rootMessage.gameObject.activeSelf);
                UnitCS token = player.units.FirstOrDefault(u => u.GetComponent<HighlightableObject>().flashing);
                if (die != null) Host.Tap(die.CNum1.gameObject);
                else if (token != null) Host.Tap(token.gameObject);
            }
            Host.Step(1, 0.05f);
            for (int p = 0; p < seats; p++)
            {
                // Seats whose position array is not set yet are skipped.
                if (gm.players[p].currentPosOfUnit == null) continue;
                for (int u = 0; u < 4; u++)
                {
                    int now = gm.players[p].currentPosOfUnit[u];
                    if (now == last[p][u]) continue;
                    // Position 57 is the last square of a 58-square route, so a move such as 55 ->
                    // 57 prints with "(home)"; a change to -1 prints as a capture.
                    say(now == -1 ? "seat " + p + " token " + u + " is captured and goes home"
                        : "seat " + p + " token " + u + " moves " + last[p][u] + " -> " + now + (now >= 57 ? " (home)" : ""));
                    last[p][u] = now;
                }
            }
        }
        return null;
    }
}

/*
 * Holds game-wide static state: modes, names, currency, settings and login flags. Start loads
 * diamonds and coins from PlayerPrefs. UpdateCoins and UpdateDiamond change the amount in memory
 * and save it at once. GetPlayerName returns a saved name, creating one the first time it is
 * needed. SetActiveWhenLoaded is started as a coroutine when a scene is loaded additively.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameInfo : MonoBehaviour
{
    public enum BetMode
    {
        EasyMode,
        MasterMode,
        QuickMode,
        TeamMode,
        None,
    }

    public enum GameMode
    {
        Offline,
        PvPMode,
        Player4Mode,
        TeamMode,
        FriendMode,
        None,
        Player1Mode
    }

    /// <summary>
    /// Used until GetPlayerName replaces it.
    /// </summary>
    public static string PlayerName = "Guest4523";    
    public static int roomCreatorPlayerId;
    public static int MyPlayerID;
    public static string currentSceneName = "-";
    public static string prevSceneName;

    public static int DiamondAmount = 0;
    /// <summary>
    /// Same default that Start and GetCoins use when no coins are saved.
    /// </summary>
    public static int CoinAmount = 1000;

    public static bool SoundOn = true;
    public static bool MusicOn = true;
    public static bool NotificationOn = false;
    public static bool VibrationOn = false;

    //FB
    public static string FBName;
    public static Sprite FBPhoto;

    public static bool bFBLogined = false;

    //offlin
    public static int gBetAmount = 500; //betting amount
    /// <summary>
    /// One entry per seat, up to four players.
    /// </summary>
    public static string[] PlayerOfflineNames = new string[4];
    public static int OfflinePlayers;
    public static BetMode gBetMode = BetMode.EasyMode;
    public static GameMode gGameMode;

    void Start()
    {
        DiamondAmount = PlayerPrefs.GetInt("Diamonds", 0);
        CoinAmount = PlayerPrefs.GetInt("Coins", 1000);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public static void UpdateCoins(int c)
    {
        // Only gains add to TotalEarning; UpdateCoins(-500) from 1000 leaves 500 coins and
        // TotalEarning unchanged.
        if(c > 0)
        {
            int totalEarning = PlayerPrefs.GetInt("TotalEarning");
            totalEarning += c;

            PlayerPrefs.SetInt("TotalEarning",  totalEarning);
        }

        CoinAmount += c;
        PlayerPrefs.SetInt("Coins", CoinAmount);
        PlayerPrefs.Save();
    }

    public static int GetCoins()
    {
        // Reads the saved value, which matches memory because UpdateCoins always saves.
        CoinAmount = PlayerPrefs.GetInt("Coins", 1000);
        return CoinAmount;
    }

    public static void UpdateDiamond(int c)
    {
        DiamondAmount += c;
        PlayerPrefs.SetInt("Diamonds", DiamondAmount);
        PlayerPrefs.Save();
    }

    public static string GetPlayerName()
    {
        // A saved name wins, even if a Facebook login happens later.
        if (PlayerPrefs.HasKey("PlayerName"))
        {
            PlayerName = PlayerPrefs.GetString("PlayerName");
        }
        else
        {
            if (bFBLogined)
            {
                PlayerName = FBName;
            }
            else
            {
                 // Gives "Guest0" to "Guest9999", which is then saved and reused on later calls.
                 PlayerName = "Guest" + MyRandomInt(10000);
            }

            PlayerPrefs.SetString("PlayerName", PlayerName);
            PlayerPrefs.Save();
            Debug.Log("playername: " + PlayerName);
        }
        return PlayerName;
    }

    public static int MyRandomInt(int max)
    {
        // get four random bytes from generator
        byte[] bytes = System.Guid.NewGuid().ToByteArray();
        // convert four bytes to an integer
        // The first four GUID bytes as an int, made positive, then taken modulo max; the result
        // is 0..max-1.
        return System.Math.Abs(System.BitConverter.ToInt32(bytes, 0)) % max;
    }


    /// <summary>
    /// Makes an additively loaded scene the active one once its load has finished; the engine
    /// refuses a scene that is still loading.
    /// </summary>
    public static IEnumerator SetActiveWhenLoaded(AsyncOperation load, string sceneName)
    {
        yield return load;
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
    }

    /// <summary>
    /// Only flips the flag; nothing here saves it.
    /// </summary>
    public static void ToggleSound()
    {
        SoundOn = !SoundOn;
    }
    public static void ToggleMusic()
    {
        MusicOn = !MusicOn;
    }
}

/*
 * Settles a finished game when the GameOver scene starts. It plays a sound and, if the winner's
 * name equals the local player's name, pays the pot online and raises the win counters kept in
 * PlayerPrefs; it then raises the games-played count and shows an interstitial ad. Update rewrites
 * the winner and coin labels every frame, and the home button leaves any Photon room before
 * returning to mode selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverManager : MonoBehaviour {
    public static string WinnerName;

    public UILabel winner;
    public UILabel Coins;

    private void Start()
    {

        AudioController.SharedInstance().PlayPingSound();
        // Only the local winner is paid and credited with the win: the pot of two stakes, or of
        // four in four-player mode.
        if (GameOverManager.WinnerName == GameInfo.GetPlayerName())
        {
            if (GameInfo.gGameMode != GameInfo.GameMode.Offline)
            {
                GameInfo.UpdateCoins(GameInfo.gBetAmount * 2);
                if (GameInfo.gGameMode == GameInfo.GameMode.Player4Mode)
                {
                    GameInfo.UpdateCoins(GameInfo.gBetAmount * 2);
                }
            }
            if (GameInfo.gGameMode ==GameInfo.GameMode.Player4Mode)
            {
                // Each counter is read from PlayerPrefs, raised by one, cached in ProfileManager
                // and written back. PvP and four-player wins use separate keys, and GameWon counts
                // both.
                ProfileManager._Wins4 = PlayerPrefs.GetInt("4Wins") + 1;
                PlayerPrefs.SetInt("4Wins", ProfileManager._Wins4);
            }

            if (GameInfo.gGameMode == GameInfo.GameMode.PvPMode)
            {
                ProfileManager._Wins1vs1 = PlayerPrefs.GetInt("2Wins") + 1;
                PlayerPrefs.SetInt("2Wins", ProfileManager._Wins1vs1);
            }

            ProfileManager._GamesWon = PlayerPrefs.GetInt("GameWon") + 1;
            PlayerPrefs.SetInt("GameWon", ProfileManager._GamesWon);
        }
        // Every game that reaches this screen counts as played, won or not.
        ProfileManager._totalGameplaying = PlayerPrefs.GetInt("TotalPlaying") + 1;
        PlayerPrefs.SetInt("TotalPlaying", ProfileManager._totalGameplaying);
        AdsSettings.showInterstitialCombination();
    }

    void Update()
    {
        winner.text = "Win: " + GameOverManager.WinnerName;
        Coins.text = GameInfo.CoinAmount.ToString();
    }
	public void OnClickHomeButton()
	{
		if (PhotonNetwork.connected)
			PhotonNetwork.LeaveRoom();
		Application.LoadLevel ("SelectMode");
	}
}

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
                ProfileManager._Wins4++;
                PlayerPrefs.SetInt("4Wins", ProfileManager._Wins4);
            }

            if (GameInfo.gGameMode == GameInfo.GameMode.PvPMode)
            {
                ProfileManager._Wins1vs1++;
                PlayerPrefs.SetInt("2Wins", ProfileManager._Wins1vs1);
            }

            ProfileManager._totalGameplaying++;
            PlayerPrefs.SetInt("TotalPlaying", ProfileManager._totalGameplaying);

            ProfileManager._GamesWon++;
            PlayerPrefs.SetInt("GameWon", ProfileManager._GamesWon);
        }
        AdsSettings.showInterstitialCombination();
    }

    void Update()
    {
        // Both labels are rewritten every frame, so coin changes appear without any extra refresh
        // call.
        winner.text = "Win: " + GameOverManager.WinnerName;
        Coins.text = GameInfo.CoinAmount.ToString();
    }
	public void OnClickHomeButton()
	{
		Application.LoadLevel ("SelectMode");
	}
}

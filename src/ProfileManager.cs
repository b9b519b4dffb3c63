/*
 * Shows the player's profile and statistics, refreshing every assigned Text each frame from
 * GameInfo and PlayerPrefs. Unassigned fields are skipped, so the same component works on screens
 * that show only some of them. The static fields keep the last values read. Start applies the
 * Facebook photo and name and hides the login button only after a Facebook login.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileManager : MonoBehaviour {
    public Image ProfilePicture;
    public Text ProfileName;
    public Text TCoin;
    public Text TDiamond;
    public GameObject FBButton;
    public static int _Level = 1;
    public Text TLevel;
    public static int _TotalEarning;
    public Text TTotalEarning;
    public static int _CurrentGold = 1000;
    public Text TCurrentGold;
    public static int _GamesWon;
    public Text TGamesWon;
    public static int _totalGameplaying = 1;
    public static int _Winrate;
    public Text TWinrate;
    public static int _Wins1vs1;
    public Text TWins1vs1;
    public static int _Wins4;
    public Text TWins4;

    void Start()
    {
        if (GameInfo.bFBLogined)
        {
            // Whenever ProfileName is assigned, the first Update replaces this name with
            // GameInfo.GetPlayerName.
            ProfilePicture.sprite = GameInfo.FBPhoto;
            ProfileName.text = GameInfo.FBName;
            FBButton.SetActive(false);
        }
    }

    public void OnClickFBLogin()
    {
        FacebookController.Instance.Login(null, null);
    }

    void Update()
    {
        if(ProfileName != null)
        {
            ProfileName.text = GameInfo.GetPlayerName();
        }
        if(TCoin != null)
        {
            TCoin.text = GameInfo.CoinAmount.ToString();
        }
        if(TDiamond != null)
        {
            TDiamond.text = GameInfo.DiamondAmount.ToString();
        }
        if(TLevel != null)
        {
            TLevel.text = _Level.ToString();
        }
        if(TTotalEarning !=null)
        {
            // A missing PlayerPrefs key reads as 0.
            _TotalEarning = PlayerPrefs.GetInt("TotalEarning");
            TTotalEarning.text = _TotalEarning.ToString();
        }
        if(TCurrentGold != null)
        {
            _CurrentGold = GameInfo.CoinAmount;
            TCurrentGold.text = _CurrentGold.ToString();
        }
        if(TGamesWon != null)
        {
            _GamesWon = PlayerPrefs.GetInt("GameWon");
            TGamesWon.text = _GamesWon.ToString();
        }
        if(TWinrate != null)
        {
            // No game stored yet reads as one played, so nothing won shows 0%.
            _totalGameplaying = PlayerPrefs.GetInt("TotalPlaying", 1);
            // Integer division truncates: 7 won of 9 played gives 700 / 9 = 77%. _GamesWon is read
            // again only when TGamesWon is assigned; otherwise its last stored value is used.
            _Winrate = _GamesWon * 100 / _totalGameplaying;
            TWinrate.text = _Winrate.ToString()+"%";
        }
        if(TWins1vs1 != null)
        {
            _Wins1vs1 = PlayerPrefs.GetInt("2Wins");
            TWins1vs1.text = _Wins1vs1.ToString();
        }
        if(TWins4 != null)
        {
            _Wins4 = PlayerPrefs.GetInt("4Wins");
            TWins4.text = _Wins4.ToString();
        }
    }
}

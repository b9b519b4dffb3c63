using UnityEngine;

public class AdsSettings : MonoBehaviour {

	internal static string[] adNetworks = { "admob", "chartboost", "admob" };
    private static string admobBannerIDAndroid = "YOUR_ADMOB_BANNER_ID_ANDROID";
    private static string admobInterstialIDAndroid = "YOUR_ADMOB_INTERSTITIAL_ID_ANDROID";
    private static string admobRewardedVideoAndroid = "YOUR_ADMOB_REWARDED_VIDEO_ID_ANDROID";

    private static string admobBannerIDIOS = "YOUR_ADMOB_BANNER_ID_IOS";
    private static string admobInterstialIDIOS = "YOUR_ADMOB_INTERSTITIAL_ID_IOS";
    private static string admobRewardedVideoIOS = "YOUR_ADMOB_REWARDED_VIDEO_ID_IOS";

    internal static AdsSettings instance;
    public bool isFirst = true;
    private static int random = 0;

    void Awake()
    {
		Debug.Log ("hackyhack: awake function called");
        if (instance == null)
        {

            DontDestroyOnLoad(gameObject);
            instance = this;

        }
        else
        {
            Destroy(gameObject);
            return;
        }

#if UNITY_IOS
		MyAdmobScript.Initialize(admobInterstialIDIOS , admobBannerIDIOS , admobRewardedVideoIOS);
#else
		MyAdmobScript.Initialize(admobInterstialIDAndroid , admobBannerIDAndroid , admobRewardedVideoAndroid);
#endif

		ChartboostSDK.Chartboost.cacheRewardedVideo (ChartboostSDK.CBLocation.Default);
		ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.Default);
  



    }

    void Start()
    {

    }


    public static void showBanner()
    {
			MyAdmobScript.ShowBanner ();
    }


    public static bool showInterstitialCombination()
    {
		Debug.Log("hackyhack: AdsSettings.cs - showInterstitialCombination");

		if (MyAdmobScript.interstitial.IsLoaded ()) {
			Debug.Log ("hackyhack: admobInterstitial is loaded!");
			MyAdmobScript.interstitial.Show ();
			MyAdmobScript.RequestInterstial();
		} else {

			Debug.Log ("hackyhack: admobInterstitial is NOT loaded! Show Chartboost!");
			MyAdmobScript.RequestInterstial ();
			MyChartboost.showInterstitial ();
		}

		return true;

    }


    public static void showRewardedVideoCombination()
    {

		if (MyAdmobScript.rewardBasedVideo.IsLoaded ()) {
			Debug.Log ("hackyhack: admobRewardedVideo is loaded!");
			MyAdmobScript.rewardBasedVideo.Show ();
			MyAdmobScript.RequestAdmobRewardBasedVideo();
		} else {

			Debug.Log ("hackyhack: admobRewardedVideo is NOT loaded! Show Chartboost!");
			MyChartboost.showRewardedVideo();
			MyAdmobScript.RequestAdmobRewardBasedVideo ();
		}
    }


	public static void handleCompletedRewardedVideo(int reward)
	{
		Debug.Log ("hackyhack: Rewarded Video Complete Here!");
		GameInfo.UpdateCoins (250);

	}



    internal static void HideBannerAd()
    {
        MyAdmobScript.HideBanner();
    }

    public static void UpdateGUI()
    {
    }


    private void OnEnable()
    {
        ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
        ChartboostSDK.Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
        ChartboostSDK.Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
        ChartboostSDK.Chartboost.didClickRewardedVideo += didClickRewardedVideo;
        ChartboostSDK.Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        ChartboostSDK.Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
        ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        ChartboostSDK.Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
        ChartboostSDK.Chartboost.willDisplayVideo += willDisplayVideo;
    }


    private void OnDisable()
    {
        ChartboostSDK.Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
        ChartboostSDK.Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
        ChartboostSDK.Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
        ChartboostSDK.Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
        ChartboostSDK.Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
        ChartboostSDK.Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
        ChartboostSDK.Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        ChartboostSDK.Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
        ChartboostSDK.Chartboost.willDisplayVideo -= willDisplayVideo;
    }

    private bool shouldDisplayRewardedVideo(ChartboostSDK.CBLocation location)
    {
        return true;
    }


    private void didDisplayRewardedVideo(ChartboostSDK.CBLocation location)
    {
    }

    private void didCacheRewardedVideo(ChartboostSDK.CBLocation location)
    {
    }

    private void didFailToLoadRewardedVideo(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        Debug.Log("hackyhack: AdsSettings.cs - fail to load rewarded video");
    }

    private void didDismissRewardedVideo(ChartboostSDK.CBLocation location)
    {
        Debug.Log("hackyhack: AdsSettings.cs - dismis rewarded video");
    }

    private void didCloseRewardedVideo(ChartboostSDK.CBLocation location)
    {
    }

    private void didClickRewardedVideo(ChartboostSDK.CBLocation location)
    {
    }

    private void didCompleteRewardedVideo(ChartboostSDK.CBLocation location, int reward)
    {
        UpdateGUI();
        Debug.Log("hackyhack: AdsSettings.cs - Chartboost Ads. Reward: " + reward);
		handleCompletedRewardedVideo (reward);
    }

    private void willDisplayVideo(ChartboostSDK.CBLocation location)
    {
    }
}

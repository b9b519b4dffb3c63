/*
 * Wraps the Google Mobile Ads banner, interstitial and rewarded video behind static members, so
 * any script can call them without a scene reference. Initialize must run first: it stores the
 * three unit IDs and starts the first load of each format, because every Request method reads
 * those IDs from the static fields. Whenever an ad is shown, or found not loaded, a new load is
 * requested at once, so a later call has a chance of finding one ready. Rewards from AdMob video
 * are passed on to AdsSettings.handleCompletedRewardedVideo.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;


public class MyAdmobScript : MonoBehaviour
{

	public static string bannerID = null;
	public static string interstialID;
	public static string rewardedVideoID;

	public static BannerView bannerView;
	public static InterstitialAd interstitial;
	public static RewardBasedVideoAd rewardBasedVideo;
	public static bool rewardBasedEventHandlersSet = false;


	void Start()
	{

	}

	internal static void Initialize(string _interstialID , string _bannerID , string _rewardedVideoID)
	{
		print("Admob Inititlized");
		bannerID = _bannerID;
		interstialID = _interstialID;
		rewardedVideoID = _rewardedVideoID;
        RequestInterstial();
		RequestAdmobRewardBasedVideo ();
		RequestBanner ();
	}

	internal static void RequestInterstial()
	{
		print("Load Admob Interstial");
       
        // Each call builds a new interstitial object and replaces the static reference, so any
        // earlier one is dropped.
        interstitial = new InterstitialAd(interstialID);
       
        AdRequest request = new AdRequest.Builder().Build();


		interstitial.LoadAd(request);

	}

	internal static void RequestAdmobRewardBasedVideo()
	{
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		AdRequest request = new AdRequest.Builder().Build();

		rewardBasedVideo.LoadAd (request, rewardedVideoID);

		// RewardBasedVideoAd.Instance is one shared object, so without this flag every reload
		// would add another handler and a single reward would be handled several times.
		if (!rewardBasedEventHandlersSet) {
			rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
			rewardBasedEventHandlersSet = true;
		}
	}


	internal static void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		string type = args.Type;
		double amount = args.Amount;
		MonoBehaviour.print("hackyhack: User rewarded with: " + amount.ToString() + " " + type);

		// The cast truncates toward zero: an amount of 2.9 becomes 2.
		int reward = (int)amount;

		AdsSettings.UpdateGUI ();
		Debug.Log ("hackyhack: Admob Ads. Reward: " + reward);
		AdsSettings.handleCompletedRewardedVideo(reward);
	}


	internal static bool ShowInterstitial()
	{
       
        // Needs RequestInterstial to have run at least once, otherwise interstitial is still null.
        if (interstitial.IsLoaded())
        {
			print("hackyhack: Admob Interstial Loaded, show now!");
			interstitial.Show();
            RequestInterstial();
			 
		}
		else
		{
			RequestInterstial();
			print("hackyhack: Admob Interstial Not Loaded, request!");
		}

		return true;
	} 
	 
	internal static void ShowAdmobRewardedVideo()
	{ 
		 
		if (rewardBasedVideo.IsLoaded ()) {

			Debug.Log ("hackyhack: MyADMobScript.cs - Admob Rewarded Video");
			rewardBasedVideo.Show ();
			RequestAdmobRewardBasedVideo ();

		} else {
			Debug.Log ("hackyhack: MyADMobScript.cs - Chartboost Rewarded Video");
			MyChartboost.showRewardedVideo ();
			RequestAdmobRewardBasedVideo ();
		}
	}
	 
    private AdRequest createAdRequest()
    {
        return (new AdRequest.Builder())
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
            .AddKeyword("game")
            .SetGender(Gender.Male)
            .TagForChildDirectedTreatment(false)
            .AddExtra("color_bg", "9B30FF")
            .Build();
    }

    internal static void RequestBanner()
    {
		bannerView = new BannerView( bannerID, AdSize.Banner ,AdPosition.Bottom );
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    internal static void DestroyBanner()
    {
        if (bannerView == null)
        {
            return;
        }
        bannerView.Hide();
        bannerView.Destroy();
    }

    internal static void HideBanner()
    {
        if (bannerView == null)
        {
            return;
        }

        bannerView.Hide();
    }

    internal static void ShowBanner()
    {
        // Relies on Initialize having created bannerView first.
        bannerView.Show();
    }

    internal static void initInterstitial()
    {
    }
}

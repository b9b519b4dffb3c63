/*
 * Thin static wrappers over the Chartboost SDK at the default location. Each show caches the next
 * ad straight away, and Start caches an interstitial ahead of the first show.
 */
using UnityEngine;
using ChartboostSDK;
public class MyChartboost : MonoBehaviour {

    // Use this for initialization
    void Start () {
		Chartboost.cacheInterstitial (CBLocation.Default);
    }
    public static bool showInterstitial(bool forced = false)
    {
		Debug.Log ("hackyhack: ShowInterstial() function called");
		Chartboost.showInterstitial (CBLocation.Default);
		Chartboost.cacheInterstitial (CBLocation.Default);

		return true;
    }

    public static void showRewardedVideo()
    {
		Chartboost.showRewardedVideo(CBLocation.Default);
		Chartboost.cacheRewardedVideo (CBLocation.Default);

    }


}

/*
 * Keeps one persistent object for showing Unity Ads. ShowAd plays the default placement when it is
 * ready. ShowRewardedAd plays the rewardedVideo placement with a callback that credits 250 coins
 * through GameInfo, but only when the ad was watched to the end.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class UnityAds : MonoBehaviour {

    public static UnityAds instance;

    private int i;

    /// <summary>
    /// The first instance claims the static field and survives scene loads; a later copy destroys
    /// its own GameObject and returns before DontDestroyOnLoad.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Only the first instance is kept; a later copy is destroyed.
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(instance);
    }

    // Use this for initialization
    void Start()
    {
        i = 0;
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            Debug.Log("Ads not ready");
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                GameInfo.UpdateCoins(250);
                break;
            // A skipped or failed view gives no reward.
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}

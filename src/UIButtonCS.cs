using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// General menu button handlers; sceneName is set per button in the inspector.
/// </summary>
public class UIButtonCS : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public string sceneName;
    public void OnClickThisButton()
    {
        AudioController.SharedInstance().PlayButtonSound();
        
        // Replaces the whole scene, unlike the overlay handlers below.
        Application.LoadLevel(sceneName);
    }

    public void OnClickInvite()
    {
        
    }
    public void OnClickPurchaseDiamond()
    {
        AudioController.SharedInstance().PlayButtonSound();
        // Recording the overlay name blocks mode selection until the back button resets it to "-".
        GameInfo.currentSceneName = sceneName;
        SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        // Made active straight after the async load starts, so the scene may still be loading.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
    }
    public void OnClickPurchaseCoins()
    {
        AudioController.SharedInstance().PlayButtonSound();
        GameInfo.currentSceneName = sceneName;
        SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
    }
    public void OnClickProfile()
    {
        AudioController.SharedInstance().PlayButtonSound();
        GameInfo.currentSceneName = sceneName;
        SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
    }

    /// <summary>
    /// Unloads the overlay named by this button's sceneName, so that field must match the scene it
    /// closes.
    /// </summary>
    public void OnClickBackButton()
    {
        AudioController.SharedInstance().PlayButtonSound();
        GameInfo.currentSceneName = "-";
        SceneManager.UnloadScene(SceneManager.GetSceneByName(sceneName));
    }

    public void OnClickSettingButton()
    {
        AudioController.SharedInstance().PlayButtonSound();
        GameInfo.currentSceneName = sceneName;
        SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
    }

    public void OnClickRateUsButton()
    {
        Application.OpenURL("market://details?id=com.ixtaza.games.happy.ludo");
    }

    public void OnClickFBLogin()
    {
        FacebookController.Instance.Login(null, null);
    }

    /// <summary>
    /// Does not set currentSceneName, so mode buttons are not blocked while the dice store is open.
    /// </summary>
    public void OnClickDiceStoreButton()
    {
        SceneManager.LoadSceneAsync("DiceStore", LoadSceneMode.Additive);
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("DiceStore"));
    }
    
    public void OnClickVideoPlaying()
    {
        AdsSettings.showRewardedVideoCombination();
    }
}

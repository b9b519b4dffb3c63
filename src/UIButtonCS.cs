/*
 * Click handlers for menu buttons that act on sceneName. OnClickThisButton replaces the current
 * scene. The overlay handlers load sceneName additively, record it in GameInfo.currentSceneName
 * and let GameInfo.SetActiveWhenLoaded finish the load. The back button unloads the scene and
 * resets the name to "-", which lets SelectModeCS accept clicks again. Other handlers open the
 * store page, start a Facebook login, load the dice store or show a rewarded video.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIButtonCS : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Set per button in the inspector; the same field names the scene to load and the scene the
    /// back button unloads.
    /// </summary>
    public string sceneName;
    public void OnClickThisButton()
    {
        AudioController.SharedInstance().PlayButtonSound();
        
        Application.LoadLevel(sceneName);
    }

    public void OnClickInvite()
    {
        
    }
    public void OnClickPurchaseDiamond()
    {
        AudioController.SharedInstance().PlayButtonSound();
        GameInfo.currentSceneName = sceneName;
        StartCoroutine(GameInfo.SetActiveWhenLoaded(SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive), sceneName));
    }
    public void OnClickPurchaseCoins()
    {
        AudioController.SharedInstance().PlayButtonSound();
        GameInfo.currentSceneName = sceneName;
        StartCoroutine(GameInfo.SetActiveWhenLoaded(SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive), sceneName));
    }
    public void OnClickProfile()
    {
        AudioController.SharedInstance().PlayButtonSound();
        GameInfo.currentSceneName = sceneName;
        StartCoroutine(GameInfo.SetActiveWhenLoaded(SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive), sceneName));
    }

    /// <summary>
    /// Unloads by name, so sceneName on the back button must match the overlay that was opened.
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
        StartCoroutine(GameInfo.SetActiveWhenLoaded(SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive), sceneName));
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
    /// Unlike the other overlay handlers, this one plays no sound and leaves currentSceneName
    /// unchanged.
    /// </summary>
    public void OnClickDiceStoreButton()
    {
        StartCoroutine(GameInfo.SetActiveWhenLoaded(SceneManager.LoadSceneAsync("DiceStore", LoadSceneMode.Additive), "DiceStore"));
    }
    
    public void OnClickVideoPlaying()
    {
        AdsSettings.showRewardedVideoCombination();
    }
}

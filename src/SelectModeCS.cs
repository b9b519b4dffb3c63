/*
 * Handles a mode-selection button, using its GameObject's name to pick the game mode. Clicks are
 * ignored while GameInfo.currentSceneName holds anything but "-". Friend mode sets up two offline
 * players with default names and loads the offline scene directly. The other modes load the
 * betting scene additively through GameInfo.SetActiveWhenLoaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectModeCS : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnClickThisButton()
    {
        // "-" means no overlay scene is open; UIButtonCS's back button writes it back after
        // unloading an overlay.
        if (GameInfo.currentSceneName != "-")
            return;
        AudioController.SharedInstance().PlayButtonSound();
        if (gameObject.name == "1on1")
            GameInfo.gGameMode = GameInfo.GameMode.PvPMode;
        else if (gameObject.name == "4players")
            GameInfo.gGameMode = GameInfo.GameMode.Player4Mode;
        else if (gameObject.name == "offline")
            GameInfo.gGameMode = GameInfo.GameMode.Offline;
        else if (gameObject.name == "friendmode")
        {
            // Friend mode skips the betting scene: it fills the first two offline name slots and
            // loads the offline scene in place of the current one.
            Debug.Log("Clicked Frind mode");
            GameInfo.OfflinePlayers = 2;
            GameInfo.PlayerOfflineNames[0] = "Player1";
            GameInfo.PlayerOfflineNames[1] = "Player2";
            for (int i = 0; i < GameInfo.OfflinePlayers; i++)
            {
                Debug.Log("playename: " + i + " : " + GameInfo.PlayerOfflineNames[i]);
            }
            AudioController.SharedInstance().PlayButtonSound();
            GameInfo.gGameMode = GameInfo.GameMode.Offline;
            Application.LoadLevel("offline");
            return;
        }


        // Returns without loading if betting or DiceStore is already among the loaded scenes, so a
        // second click doesn't load another additive copy.
        Scene[] scenes = SceneManager.GetAllScenes();
        foreach (Scene scene in scenes)
        {
            if (scene == SceneManager.GetSceneByName("betting"))
                return;
            if (scene == SceneManager.GetSceneByName("DiceStore"))
                return;

        }

        StartCoroutine(GameInfo.SetActiveWhenLoaded(SceneManager.LoadSceneAsync("betting", LoadSceneMode.Additive), "betting"));
    }
}

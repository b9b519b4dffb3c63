/*
 * Handles the in-game menu buttons. The menu panel toggles, Settings loads on top of the current
 * scene, and Exit goes through PUNRaceManager. Info shows the rules popup for the current game
 * mode for three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class PopupManager : MonoBehaviour {
    public GameObject Menu;
    public GameObject PopInfo1v1;
    public GameObject PopInfo4;

    void Start () {
        PopInfo1v1.SetActive(false);
        PopInfo4.SetActive(false);
        Menu.SetActive(false);
    }

    void Update () {
        
    }
    public void OnClickMenu()
    {
        Menu.SetActive(!Menu.activeSelf);
    }
    public void OnClickClose()
    {
        Menu.SetActive(false);
    }

    public void OnClickSetting()
    {
        // Additive loading keeps the game scene loaded beneath the Settings scene.
        StartCoroutine(GameInfo.SetActiveWhenLoaded(SceneManager.LoadSceneAsync("Settings", LoadSceneMode.Additive), "Settings"));
    }

    public void OnClickExit()
    {
        PUNRaceManager.instance.ResetToMenu();
    }
    public void OnClickInfo()
    {
        if (GameInfo.gGameMode == GameInfo.GameMode.PvPMode)
        {
            PopInfo1v1.SetActive(true);
        }
        if (GameInfo.gGameMode == GameInfo.GameMode.Player4Mode)
        {
            PopInfo4.SetActive(true);
        }
        // Each tap starts its own timer, which hides both popups when it ends.
        StartCoroutine("RemovePopup", 3f);
    }

    IEnumerator RemovePopup(float dt)
    {
        yield return new WaitForSeconds(dt);
        PopInfo1v1.SetActive(false);
        PopInfo4.SetActive(false);
    }

}

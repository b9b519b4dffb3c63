/*
 * Runs the online bet-selection screen. The player picks a stake from the inspector-set list
 * aBetAmounts, and the stake is shown abbreviated with K or M and dimmed when the player cannot
 * afford it. The stake and the chosen bet mode are copied into the static GameInfo fields after
 * every change. Start hides this object in offline mode and hides whichever panel does not match
 * PvP or four-player mode. Play either opens the coin-adding scene on top, when coins are short,
 * or loads the loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BettingCS : MonoBehaviour {

    public GameObject pvpPanel;
    public GameObject fourPanel;
    public Text betAmount;
    /// <summary>
    /// Ordered stake options; idx indexes this list, and the plus and minus buttons move one entry
    /// at a time.
    /// </summary>
    public int[] aBetAmounts;
    int idx = 0;
    public Button[] BetButtons;
    /// <summary>
    /// Current stake; starts at 500 and becomes aBetAmounts[idx] once any stake or mode button is
    /// pressed.
    /// </summary>
    int iBet = 500;    

	void Start () {
        // Offline mode is handled by BettingOfflineCS, which stays active only in that mode.
        if (GameInfo.gGameMode == GameInfo.GameMode.Offline)
            this.gameObject.SetActive(false);

        if (GameInfo.gGameMode == GameInfo.GameMode.PvPMode)
        {
            if (fourPanel != null)
                fourPanel.SetActive(false);
        }
        if (GameInfo.gGameMode == GameInfo.GameMode.Player4Mode)
        {
            if (pvpPanel != null)
                pvpPanel.SetActive(false);
        }

        SetBetText();
        GameInfo.gBetAmount = iBet;
        SelectBetMode(0);
	}
	
    /// <summary>
    /// Re-enables every mode button and then disables only button b, so the current mode looks
    /// selected. b is also cast to BetMode, so the button order must match that enum, and a b
    /// outside BetButtons throws.
    /// </summary>
    void SelectBetMode(int b)
    {
        for(int i = 0 ; i < BetButtons.Length ; i ++)
        {
            BetButtons[i].interactable = true;
        }

        BetButtons[b].interactable = false;
        GameInfo.gBetMode = (GameInfo.BetMode)b;
    }

    public void OnClickPlusBet()
    {
        AudioController.SharedInstance().PlayButtonSound();
        // Clamp pins idx to the list ends: with 4 entries and idx 3, Clamp(4, 0, 3) stays 3.
        idx = Mathf.Clamp(idx + 1, 0, aBetAmounts.Length - 1);
        iBet = aBetAmounts[idx];
        SetBetText();
        GameInfo.gBetAmount = iBet;
    }

    void SetBetText()
    {
        Debug.Log("iBet: " + iBet);

        // Integer division truncates: 25000 shows "25K" and 1500000 shows "1M". Stakes of
        // 1000000000 or more leave the previous text unchanged.
        if (iBet < 10000)
            betAmount.text = iBet.ToString();
        else if (iBet < 1000000)
            betAmount.text = (iBet / 1000).ToString() + "K";
        else if (iBet < 1000000000)        
            betAmount.text = (iBet / 1000000).ToString() + "M";

        // The same comparison against GameInfo.GetCoins() blocks play in OnClickPlayButton.
        if (iBet > GameInfo.GetCoins())
        {
           betAmount.color = new Color(255, 255, 255, 0.3f);
        }
        else
        {
            betAmount.color = new Color(255, 255, 255, 255);
        }
    }

    public void OnClickMinusBet()
    {
        AudioController.SharedInstance().PlayButtonSound();
        idx = Mathf.Clamp(idx - 1, 0, aBetAmounts.Length - 1);
        iBet = aBetAmounts[idx];
        SetBetText();
        GameInfo.gBetAmount = iBet;
    }

    public void OnClickClassic()
    {
        AudioController.SharedInstance().PlayButtonSound();
        idx = 0;
        iBet = aBetAmounts[idx];
        SetBetText();
        GameInfo.gBetAmount = iBet;

        // Every mode button first resets the stake to the first list entry. Classic selects mode
        // 0, Quick mode 2 and Master mode 1.
        SelectBetMode(0);
    }

    public void OnClickQuick()
    {
        AudioController.SharedInstance().PlayButtonSound();
        idx = 0;
        iBet = aBetAmounts[idx];
        SetBetText();
        GameInfo.gBetAmount = iBet;

        SelectBetMode(2);
    }

    public void OnClickMaster()
    {
        AudioController.SharedInstance().PlayButtonSound();
        idx = 0;
        iBet = aBetAmounts[idx];
        SetBetText();
        GameInfo.gBetAmount = iBet;

        SelectBetMode(1);
    }

    void Update()
    {

    }

    public void OnClickPlayButton()
    {
        // When coins are short, the coin-adding scene is loaded additively and play does not
        // start; the button sound plays only when play goes ahead.
        if (iBet > GameInfo.GetCoins())
        {
            StartCoroutine(GameInfo.SetActiveWhenLoaded(SceneManager.LoadSceneAsync("AddingCoin", LoadSceneMode.Additive), "AddingCoin"));
            return;
        }

        AudioController.SharedInstance().PlayButtonSound();
        Application.LoadLevel("Loading");
    }

    public void OnClickCloseButton()
    {
        AudioController.SharedInstance().PlayButtonSound();
        Application.LoadLevel("SelectMode");
    }

    public void OnClickHelp1()
    {
        AudioController.SharedInstance().PlayButtonSound();
        // SelectedMode is set before the load begins, so it already holds the page index when the
        // help scene arrives.
        HelpManager.SelectedMode = 0;
        StartCoroutine(GameInfo.SetActiveWhenLoaded(SceneManager.LoadSceneAsync("Helping", LoadSceneMode.Additive), "Helping"));
    }

    public void OnClickHelp2()
    {
        AudioController.SharedInstance().PlayButtonSound();
        HelpManager.SelectedMode = 1;
        StartCoroutine(GameInfo.SetActiveWhenLoaded(SceneManager.LoadSceneAsync("Helping", LoadSceneMode.Additive), "Helping"));
    }

    public void OnClickHelp3()
    {
        AudioController.SharedInstance().PlayButtonSound();
        HelpManager.SelectedMode = 2;
        StartCoroutine(GameInfo.SetActiveWhenLoaded(SceneManager.LoadSceneAsync("Helping", LoadSceneMode.Additive), "Helping"));
    }

}

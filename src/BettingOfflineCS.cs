/*
 * Runs the betting screen for offline play and is active only in offline mode. The player picks a
 * stake from aBetAmounts, a bet mode, and a player count of 2 to 4. Each choice is written to
 * GameInfo (gBetAmount, gBetMode, OfflinePlayers). The player count controls which PlayerList rows
 * are shown and which check box is ticked. Update repaints the per-player icons every frame from
 * GameInfo.OfflinePlayers, and Play loads the offline scene without comparing the stake against
 * coins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BettingOfflineCS : MonoBehaviour
{
    public Text betAmount;
    public int[] aBetAmounts;
    int idx = 0;
    /// <summary>
    /// SpCheck marks the chosen player count and SpNonCheck marks the other counts.
    /// </summary>
    public Sprite SpCheck, SpNonCheck;
    public Sprite[] PlayerIcons;
    public Image[] PlayerCheckIcons;
    /// <summary>
    /// Indexed by player count, and only entries 2 to 4 are touched, so the array needs at least
    /// five entries.
    /// </summary>
    public Image[] PlayerCheckBoxs;
    public GameObject[] PlayerList;
    public Button[] BetButtons;
    int iBet = 500;
    /// <summary>
    /// Current player count; the shown code only ever sets 2, 3 or 4.
    /// </summary>
    int PlayerMode = 2;

    void Start()
    {
        if (GameInfo.gGameMode != GameInfo.GameMode.Offline)
            this.gameObject.SetActive(false);

        // Shows 500 without writing GameInfo.gBetAmount, so that field keeps its earlier value
        // until a stake or mode button is pressed.
        betAmount.text = iBet.ToString();

        // Two players is the default. OnClickPlayers(2) below repeats the row toggling and also
        // ticks the matching check box.
        PlayerMode = 2;
        GameInfo.OfflinePlayers = PlayerMode;
        for (int i = 0; i < PlayerList.Length; i++)
        {
            if (i < PlayerMode)
                PlayerList[i].SetActive(true);
            else
                PlayerList[i].SetActive(false);
        }

        OnClickPlayers(2);

        SelectBetMode(0);
    }


    void SelectBetMode(int b)
    {
        for (int i = 0; i < BetButtons.Length; i++)
        {
            BetButtons[i].interactable = true;
        }

        // Button b becomes the only non-clickable one and its index is cast to BetMode, so button
        // order must follow that enum.
        BetButtons[b].interactable = false;
        GameInfo.gBetMode = (GameInfo.BetMode)b;
    }

    public void OnClickPlusBet()
    {
        AudioController.SharedInstance().PlayButtonSound();
        // Clamp keeps idx within the list, so pressing plus at the last stake or minus at the
        // first changes nothing.
        idx = Mathf.Clamp(idx + 1, 0, aBetAmounts.Length - 1);
        iBet = aBetAmounts[idx];
        betAmount.text = iBet.ToString();
        GameInfo.gBetAmount = iBet;
    }

    public void OnClickMinusBet()
    {
        AudioController.SharedInstance().PlayButtonSound();
        idx = Mathf.Clamp(idx - 1, 0, aBetAmounts.Length - 1);
        iBet = aBetAmounts[idx];
        betAmount.text = iBet.ToString();
        GameInfo.gBetAmount = iBet;
    }

    public void OnClickClassic()
    {
        AudioController.SharedInstance().PlayButtonSound();
        idx = 0;
        iBet = aBetAmounts[idx];
        betAmount.text = iBet.ToString();
        GameInfo.gBetAmount = iBet;

        SelectBetMode(0);
    }

    public void OnClickQuick()
    {
        AudioController.SharedInstance().PlayButtonSound();
        // Quick always jumps to the third stake, so aBetAmounts needs at least three entries.
        idx = 2;
        iBet = aBetAmounts[idx];
        betAmount.text = iBet.ToString();
        GameInfo.gBetAmount = iBet;

        SelectBetMode(2);
    }

    public void OnClickMaster()
    {
        AudioController.SharedInstance().PlayButtonSound();
        // Master takes the second-to-last stake: with 6 entries idx becomes 4. A one-entry list
        // gives -1 and throws.
        idx = aBetAmounts.Length - 2;
        iBet = aBetAmounts[idx];
        betAmount.text = iBet.ToString();
        GameInfo.gBetAmount = iBet;

        SelectBetMode(1);
    }
    /// <summary>
    /// With two players only slot 1 changes, to PlayerIcons[2], and slot 0 keeps its sprite. With
    /// three or four players, slots 0 to n-1 get the icon of the same index.
    /// </summary>
    public void UpdatePlayerIcon()
    {
        if (GameInfo.OfflinePlayers == 2)
        {
            PlayerCheckIcons[1].sprite = PlayerIcons[2];
        }
        else
        {
            for (int i = 0; i < GameInfo.OfflinePlayers; i++)
            {
                PlayerCheckIcons[i].sprite = PlayerIcons[i];
            }
        }

    }
    void Update()
    {
        // Repainting every frame means icons follow any change to GameInfo.OfflinePlayers,
        // including changes made outside this screen.
        UpdatePlayerIcon();
    }

    public void OnClickPlayButton()
    {
        AudioController.SharedInstance().PlayButtonSound();
        Application.LoadLevel("offline");
    }

    public void OnClickCloseButton()
    {
        AudioController.SharedInstance().PlayButtonSound();
        Application.LoadLevel("SelectMode");
    }

    /// <summary>
    /// pn is a player count; a pn outside 2 to 4 leaves every check box unticked and still toggles
    /// rows by count.
    /// </summary>
    public void OnClickPlayers(int pn)
    {

        PlayerMode = pn;
        GameInfo.OfflinePlayers = PlayerMode;

        for (int i = 2; i < 5; i++)
        {
            if (i != PlayerMode)
                PlayerCheckBoxs[i].sprite = SpNonCheck;
            else
                PlayerCheckBoxs[i].sprite = SpCheck;
        }

        // Rows whose index is below the count are shown: pn 3 shows rows 0, 1 and 2.
        for (int i = 0; i < PlayerList.Length; i++)
        {
            if (i < PlayerMode)
                PlayerList[i].SetActive(true);
            else
                PlayerList[i].SetActive(false);
        }
    }

    public void OnClickHelp1()
    {
        AudioController.SharedInstance().PlayButtonSound();
        HelpManager.SelectedMode = 0;
        // SelectedMode is written before the help scene starts loading, so the page index is in
        // place when it opens.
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

/*
 * Shows the help text of one game mode at a time by dimming every panel, hiding its two texts,
 * then lighting the chosen one. The first panel shown comes from the static SelectedMode, and the
 * buttons map Classic to panel 0, Quick Mode to 1 and Master Mode to 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour {
    public GameObject[] Modes;
    public static int SelectedMode = 0;
    // Use this for initialization
    void Start () {
        for(int i=0; i<Modes.Length; i++)
        {
            SetHelpMode(i, false);
        }
        SetHelpMode(SelectedMode, true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Children 1 and 2 of the panel hold its texts, and a hidden panel keeps its image at alpha
    /// 0.2.
    /// </summary>
    public void SetHelpMode(int mode, bool visible)
    {
        Transform TextObj1 = Modes[mode].transform.GetChild(1);
        Transform TextObj2 = Modes[mode].transform.GetChild(2);

		TextObj1.GetComponent<Text> ().enabled = visible;
		TextObj2.GetComponent<Text> ().enabled = visible;

        Color dimColor = new Color(255f, 255f, 255f, 0.2f);
        Color litColor = new Color(255f, 255f, 255f, 255f);

        Modes[mode].GetComponent<Image>().color = visible ? litColor : dimColor;
    }

    public void OnClickClassic()
    {
        AudioController.SharedInstance().PlayButtonSound();
        for (int i = 0; i < Modes.Length; i++)
        {
            SetHelpMode(i, false);
        }
        SetHelpMode(0, true);
    }

    public void OnClickMasterMode()
    {
        AudioController.SharedInstance().PlayButtonSound();
        for (int i = 0; i < Modes.Length; i++)
        {
            SetHelpMode(i, false);
        }
        SetHelpMode(2, true);
    }

    public void OnClickQuickMode()
    {
        AudioController.SharedInstance().PlayButtonSound();
        for (int i = 0; i < Modes.Length; i++)
        {
            SetHelpMode(i, false);
        }
        SetHelpMode(1, true);
    }
}

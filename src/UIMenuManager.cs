using UnityEngine;

/// <summary>
/// Main menu handlers.
/// </summary>
public class UIMenuManager : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
    }

    public void OnClickFBButton()
    {
        FacebookController.Instance.Login(null, null);
    }

    public void OnClickFreeButton()
    {
        AudioController.SharedInstance().PlayButtonSound();
        // Loads the mode selection scene in place of the current one.
        Application.LoadLevel("SelectMode");
    }
}

/*
 * Copies this input field into the PlayerName label every frame and stores the label text in
 * GameInfo's offline name slot for OfflinePlayerID.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputPlayer : MonoBehaviour {

    public Text PlayerName;
    public int OfflinePlayerID;

    InputField iPlayerInput;

	// Use this for initialization
	void Start () {
        iPlayerInput = GetComponent<InputField>();
	}
	
	// Update is called once per frame
	void Update () {

        
        PlayerName.text = iPlayerInput.text;
        if(iPlayerInput.text.Length < 1)
        {
            // An empty field falls back to a one-based default; for example, OfflinePlayerID 0
            // gives Player1.
            PlayerName.text = "Player" + (OfflinePlayerID+1);
        }

        GameInfo.PlayerOfflineNames[OfflinePlayerID] = PlayerName.text;
	}
}

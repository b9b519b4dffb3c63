using UnityEngine;


/// <summary>
///  Shows a label to indicate the connection process while the game is not ready.
/// </summary>
/// <remarks>
/// Both GUISkin and "Alphabetical" could be adjusted and used by other projects.
/// </remarks>
public class ShowStatusWhenConnecting : MonoBehaviour
{
    // be sure to create a "Alphabetical" custom GUIStyle
    public GUISkin Skin;

    void OnGUI()
    {
        if (this.Skin != null)
        {
            GUI.skin = this.Skin;
        }

        // create centered GUI-text-area
        float areaWidth = 400f;
        float areaHeight = 100f;
        Rect textArea = new Rect((Screen.width - areaWidth)/2, (Screen.height - areaHeight)/2, areaWidth, areaHeight);
        // The label below uses customStyles[0], so the skin in use must define at least one custom
        // style.
        GUILayout.BeginArea(textArea, GUI.skin.box);

        // show "Connecting"
        GUILayout.Label("Connecting" + this.GetConnectingDots(), GUI.skin.customStyles[0]);

        // show status line
        GUILayout.Label("Status: " + PhotonNetwork.connectionStateDetailed);
        GUILayout.EndArea();

        // check connection if in room and disable this if so
        if (PhotonNetwork.inRoom)
        {
            // Once a room is joined the label stops drawing, and it stays off until something
            // re-enables this component.
            this.enabled = false;
        }
    }


    private string GetConnectingDots()
    {
        string result = string.Empty;
        // Cycles from 0 to 3 dots three times a second; at 2.5 s this is 7.5 % 4 = 3.5, which
        // floors to 3.
        int dotCount = Mathf.FloorToInt((Time.timeSinceLevelLoad*3)%4);
        for (int i=0; i<dotCount; i++)
        {
            result += " .";
        }
        return result;
    }
}

/*
 * Shows the main panel and removes itself once Photon is connected and PUNMenu reports both master
 * and lobby; Start covers the case where this already holds, and Update polls each frame
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class connectinglobby : MonoBehaviour
{
    public GameObject MainPanel;
    void Start()
    {
        if (!PhotonNetwork.connected || !PUNMenu.IsInMaster || !PUNMenu.IsInLobby)
            return;
        MainPanel.SetActive(true);
        Destroy(gameObject);
    }




    void Update()
    {
        if (!PhotonNetwork.connected || !PUNMenu.IsInMaster || !PUNMenu.IsInLobby)
            return;

        MainPanel.SetActive(true);
        Destroy(gameObject);
    }
}

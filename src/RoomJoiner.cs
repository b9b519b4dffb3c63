/*
 * Joins the Photon room whose name was put in RoomName before Join is called.
 */
using UnityEngine;

public class RoomJoiner: MonoBehaviour
{
  public string RoomName { get; set; }

  public void Join()
  {
    PhotonNetwork.JoinRoom(RoomName);
  }
}

/*
 * Syncs a car over Photon: the owning client writes its pose, animation speed, idle flag and
 * weapon state, and other clients read them back and ease their copy toward the received pose
 * every physics step.
 */
using UnityEngine;

public class NetworkCar : Photon.PunBehaviour
{
    private Vector3 correctPlayerPos;
    private Quaternion correctPlayerRot;
    private float animationSpeed;
    private bool bIdling;
    public int WeaponState;
	private float updateTime;

    private void Awake()
    {
    }

    public void FixedUpdate()
    {
        if (!photonView.isMine)
        {
            // Each step covers a fraction of the remaining gap, for example 0.08 with a 0.02 s
            // step, so the copy glides rather than snapping.
            transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime * 4);
            transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, Time.deltaTime * 4);
        }
    }



    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
            stream.SendNext(animationSpeed);
            stream.SendNext(bIdling);
            stream.SendNext(WeaponState);
        }
        else
        {
            // Reads must follow the write order and types exactly, or the casts fail.
            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();
            animationSpeed = (float)stream.ReceiveNext();
            bIdling = (bool)stream.ReceiveNext();
            WeaponState = (int)stream.ReceiveNext();
            updateTime = Time.time;
        }
    }
}

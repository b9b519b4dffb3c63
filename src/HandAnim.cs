/*
 * Bobs this object up and down for as long as the coroutine runs after it is enabled. Each pass
 * waits dt, shifts the object 10 units up or down depending on down, tweens it over dt seconds,
 * flips down, then starts itself again.
 */
using UnityEngine;
using System.Collections;

public class HandAnim : MonoBehaviour {

	public bool down = true;
	// Use this for initialization
	void Start () {
	
	}
	
	IEnumerator MoveStart(float dt)
    {
        yield return new WaitForSeconds(dt);
        if (down)
            iTween.MoveTo(gameObject, iTween.Hash("position", transform.position += new Vector3(0, 10, 0), "easetype", iTween.EaseType.easeInOutQuad, "time", dt));
        else
            iTween.MoveTo(gameObject, iTween.Hash("position", transform.position += new Vector3(0, -10, 0), "easetype", iTween.EaseType.easeInOutQuad, "time", dt));

        down = !down;
        StartCoroutine(MoveStart(dt));
    }

	void OnEnable()
	{
		// 0.3 seconds serves as both the wait and the tween time of each pass.
		StartCoroutine(MoveStart(0.3f));
	}

	// Update is called once per frame
	void Update () {
	
	}
}

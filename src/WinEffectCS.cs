using UnityEngine;
using System.Collections;

public class WinEffectCS : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
		// The whole GameObject is removed three seconds after it appears.
		StartCoroutine(RemoveObject(3.0f));
	}
	
	IEnumerator RemoveObject(float dt)
	{
		yield return new WaitForSeconds(dt);
		Destroy (this.gameObject);
	}
	// Update is called once per frame
	void Update () {
	
	}
}

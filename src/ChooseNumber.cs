using UnityEngine;
using UnityEngine.UI;

public class ChooseNumber : MonoBehaviour {

    public int number;
    public int parentUid;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}

/*
 * Holds a die value and the token it belongs to, and passes both to GameManager when the die is
 * clicked.
 */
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

	// A tap on a die shown above a token moves that token by this number.
	void OnMouseDown () {
		GameManager.Instance.TouchedMultiDice(parentUid, number);
	}
}

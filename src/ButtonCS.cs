/*
 * Every frame, makes the attached Button clickable only when MyPlayerID equals ActiveUser and
 * GameManager reports MyTurn, and shows hand to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonCS : MonoBehaviour {

    public int ActiveUser;
    public GameObject hand;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (hand != null)
        {
            // hand follows interactable as left by the previous frame, since it is read before the
            // checks below update it.
            hand.SetActive(GetComponent<Button>().interactable);
        }

        if (ActiveUser != GameManager.Instance.MyPlayerID)
        {
            GetComponent<Button>().interactable = false;
            return;
        }

        GetComponent<Button>().interactable = true;
	    if(GameManager.Instance.status != GameManager.Status.MyTurn)
        {
            GetComponent<Button>().interactable = false;
        }else{
            GetComponent<Button>().interactable = true;
        }
	}
}

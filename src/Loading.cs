using UnityEngine;

public class Loading : MonoBehaviour {
	public UILabel State;

	public static Loading Instance;
	// Use this for initialization
	void Awake()
	{
		// The last Loading to wake becomes Instance. PUNMenu checks it for null before reporting
		// state.
		Instance = this;
	}
	// Use this for initialization
	void Start () {
		PUNMenu.GetInstance().TryJoinGame();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClickBack()
	{
		PUNMenu.GetInstance().OnClickBackButton ();
	}

	public void SetState(string _state)
	{
		State.text = _state;
	}
}

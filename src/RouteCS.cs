using UnityEngine;

/// <summary>
/// Holds the board squares for one route, in child order.
/// </summary>
public class RouteCS : MonoBehaviour {

	public Transform[] positions;

	// Use this for initialization
	void Start () {
		// Rebuilt from the children at start, so the order of the children in the hierarchy is the
		// order of the route.
		positions = new Transform[transform.childCount];
		for(int i = 0; i < transform.childCount; i ++)
		{
			positions[i] = transform.GetChild(i);
			if(i == 52){
				Debug.Log(transform.GetChild(i).name);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

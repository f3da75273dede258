using UnityEngine;

/// <summary>
/// Start and Update have empty bodies; the component holds no state.
/// </summary>
public class TimerInActive : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;

public class Rotaty : MonoBehaviour
{

	public float speedRotation = 10;

	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
		// Degrees per second about local Z; deltaTime keeps the spin rate independent of frame
		// rate.
		transform.localEulerAngles += Vector3.forward * speedRotation * Time.deltaTime;

	}
}

using UnityEngine;

/// <summary>
/// Start and Update have empty bodies, so this component changes nothing.
/// </summary>
public class CarRespawn : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}

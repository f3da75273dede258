/*
 * Fires the animator's "Jump" trigger each time a Player-tagged object collides with this object.
 */
using UnityEngine;

public class Jumper : MonoBehaviour {

	public Animator animator;
	private Vector3 originalScale;
	private Vector3 destinationScale1;
	private Vector3 destinationScale2;

	// Use this for initialization
	void Start ()
	{
		
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.tag == "Player")
		{
			animator.SetTrigger("Jump");
		}
		
	}
}

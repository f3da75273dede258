/*
 * On the first collision with a Player-tagged object, turns that object's body static so it stays
 * where it hit. Later collisions are ignored, because isConnect is never cleared here.
 */
using UnityEngine;

public class Sticky : MonoBehaviour
{

	Collider2D col;

	bool isConnect;

	// Use this for initialization
	void Start()
	{
		col = GetComponent<Collider2D>();
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if(isConnect)
		return;

		Debug.Log("Sticky OnCollisionEnter2D 1 = " + coll.gameObject.tag);

		if(coll.gameObject.tag == "Player")
		{
			Debug.Log("Sticky OnCollisionEnter2D 2");
			AddJoint(coll.rigidbody);
		}
	}

	void AddJoint(Rigidbody2D body)
	{
		isConnect = true;
		// coll.rigidbody belongs to the other object, so it is the player's body that becomes
		// static, and nothing here turns it back.
		body.bodyType = RigidbodyType2D.Static;
	}

	void OnJointBreak2D(Joint2D brokenJoint)
	{
		Debug.Log("OnJointBreak");
		// DisabledJointConnect is looked up by its name string 0.5 s after a joint on this object
		// breaks.
		Invoke("DisabledJointConnect", 0.5f);
	}

	void DisabledJointConnect()
	{
	}
}

/*
 * Spawns a dust effect at the first contact point of anything touching the ground, at most once
 * every 0.2 s, and destroys each effect after 3 s.
 */
using UnityEngine;

public class Ground : MonoBehaviour
{
	private bool isAllowAddDustWheel = true;

	void Start()
	{

	}

	void OnCollisionStay2D(Collision2D coll)
	{
		// The flag works as a cooldown: it is cleared here and set again by the Invoke 0.2 s
		// later.
		if(isAllowAddDustWheel && coll.contacts.Length > 0)
		{
			isAllowAddDustWheel = false;
			AddDustWheel(coll.contacts[0].point);
			Invoke("ResetAllowAddDustWheel", 0.2f);
		}
	}

	void AddDustWheel(Vector2 pos)
	{
		GameObject go = Instantiate(CarsManager.instance.prefabDustWheel, pos, Quaternion.identity);
		Destroy(go, 3f);
	}

	void ResetAllowAddDustWheel()
	{
		isAllowAddDustWheel = true;
	}

}

/*
 * Treats a hierarchy of body parts as one ragdoll. Awake collects every ContactWithRagdoll in the
 * tree and shifts each hinge joint's limits by that part's local z rotation, taking a mirrored
 * scale into account. Physics is switched on or off for every Rigidbody2D in the tree by one
 * recursive walk. AddForceToAll pushes each body with jittered force and torque, marks the ragdoll
 * as flying and shows the hand trails that Start hides. Other classes query it for flight state,
 * contact and named transforms.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ragdoll : MonoBehaviour
{
	public static Transform ragdollMain = null;
	
	bool isFly;
	
	List<ContactWithRagdoll> bodyParts = new List<ContactWithRagdoll>();
	
	public TrailRenderer trailHand1;
	public TrailRenderer trailHand2;
	
	
	void Awake()
	{
		FindAllBodyParts(this.transform);
		RecurseFixJointsLimit(this.transform);
		Debug.Log("count body parts = " + bodyParts.Count);
	}
	
	// Use this for initialization
	void Start ()
	{
		if (trailHand1 && trailHand2)
		{
			trailHand1.gameObject.SetActive(false);
			trailHand2.gameObject.SetActive(false);
		}
	}
	
	void FindAllBodyParts(Transform obj)
	{
		ContactWithRagdoll bodyPart = obj.GetComponent<ContactWithRagdoll>();
		
		if(bodyPart)
		{
			bodyParts.Add(bodyPart);
		}
		
		// The walk is depth-first over the whole tree, starting with the root itself.
		foreach (Transform child in obj)
		{
			FindAllBodyParts(child);
		}
	}
	
	void RecurseFixJointsLimit(Transform obj)
	{
		HingeJoint2D hinge = obj.GetComponent<HingeJoint2D>();
		if(hinge)
		{
			JointAngleLimits2D limit = hinge.limits;
			// Limits are shifted by the part's starting angle and then normalised; e.g. -30..30
			// with a start of 170 gives 140 and -160, which the swap below orders as -160..140.
			float start = obj.transform.localEulerAngles.z;
			limit.min = FixedAngle(limit.min + start);
			limit.max = FixedAngle(limit.max + start);
			// A mirrored ragdoll (negative x scale) negates both limits, and the swap afterwards
			// restores min ≤ max.
			if(this.transform.localScale.x < 0)
			{
				limit.min = FixedAngle(-limit.min);
				limit.max = FixedAngle(-limit.max);
			}
			
			if(limit.min > limit.max)
			{
				float temp = limit.min;
				limit.min = limit.max;
				limit.max = temp;
			}
			
			hinge.limits = limit;
		}
		
		foreach (Transform child in obj)
		{
			RecurseFixJointsLimit(child);
		}
	}
	
	float FixedAngle(float value)
	{
		// Wraps the value into [-180, 180]; e.g. 200 becomes -160 and -190 becomes 170.
		while(value > 180)
		{
			value -= 360;
		}
		
		while(value < -180)
		{
			value += 360;
		}
		
		return value;
	}
	
	public Rigidbody2D EnablePhysic(string bodyNameReturn)
	{
		return RecursePhysicsOffOn(this.transform, true, bodyNameReturn);
	}
	
	public void DisablePhysic()
	{
		RecursePhysicsOffOn(this.transform, false, string.Empty);
	}
	
	Rigidbody2D RecursePhysicsOffOn(Transform obj, bool value, string bodyNameReturn)
	{
		Rigidbody2D rigidbody2D = obj.GetComponent<Rigidbody2D>();
		Rigidbody2D rigidbody2DReturn = null;
		if(rigidbody2D)
		{
			// isKinematic is always the opposite of simulated, so disabled bodies stop simulating
			// and follow their parents.
			rigidbody2D.isKinematic = !value;
			rigidbody2D.simulated = value;

			// If several bodies share the name, the last one visited is returned; null is returned
			// when none matches. Every body is switched either way.
			if(rigidbody2D.name.CompareTo(bodyNameReturn) == 0)
			{
				rigidbody2DReturn = rigidbody2D;
			}
		}
		
		foreach (Transform child in obj)
		{
			Rigidbody2D childReturn = RecursePhysicsOffOn(child, value, bodyNameReturn);
			if(childReturn)
			{
				rigidbody2DReturn = childReturn;
			}
		}

		return rigidbody2DReturn;
	}
	
	public void AddForceTo(float force)
	{
		// Enables physics on every body but pushes only the one named "golova", with the force
		// multiplied by 1000.
		Rigidbody2D rigidbody2D = EnablePhysic("golova");
		
		rigidbody2D.AddForce(Vector2.right * force * 1000);
		Debug.Log("rig body force = " + rigidbody2D.gameObject.name);
	}
	
	public void AddForceToAll(Vector2 force)
	{
		AddForceRecursive(this.transform, force);
		isFly = true;
		
		if (trailHand1 && trailHand2)
		{
			trailHand1.gameObject.SetActive(true);
			trailHand2.gameObject.SetActive(true);
		}
	}
	
	void AddForceRecursive(Transform obj, Vector2 force)
	{
		Rigidbody2D rigidbody2D = obj.GetComponent<Rigidbody2D>();
		if(rigidbody2D)
		{
			// Each body gets the force and a -50 torque, both scaled by a random factor from 0.9
			// to 1.1, and an angular drag of 0.5.
			rigidbody2D.AddForce(force * Random.Range(0.9f, 1.1f));
			rigidbody2D.AddTorque(-50 * Random.Range(0.9f, 1.1f));
			rigidbody2D.angularDrag = 0.5f;
		}
		
		foreach (Transform child in obj)
		{
			AddForceRecursive(child, force);
		}
	}
	
	public bool IsFly()
	{
		return isFly;
	}
	
	public Transform FindTransformOfName(string name)
	{
		return RecurseFindTransformOfName(this.transform, name);
	}
	
	Transform RecurseFindTransformOfName(Transform obj, string name)
	{
		// Returns the first match in depth-first order, checking the root first, or null when
		// there is none.
		if(obj.name.CompareTo(name) == 0)
		{
			return obj;
		}
		foreach (Transform child in obj)
		{
			Transform found = RecurseFindTransformOfName(child, name);
			if(found)
			{
				return found;
			}
		}
		
		return null;
	}
	
	public bool SomeBodyIsContact()
	{
		// True as soon as any part reports an open contact; false for an empty list.
		foreach(ContactWithRagdoll body in bodyParts)
		{
			if(body.IsContact())
			{
				return true;
			}
		}
		
		return false;
	}
	

}

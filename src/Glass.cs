/*
 * Glass that shatters on its first trigger or collision contact with a Player-tagged object. It
 * scores a point, hides its sprite and shadow collider, plays the break sound when sound is on,
 * explodes and pushes the pieces away from the hitter's position. It deletes the fragments and
 * itself after 2 s, and isBreak makes all of this happen only once.
 */
using UnityEngine;

public class Glass : MonoBehaviour
{

	bool isBreak;
	Explodable explodable;

	ExplosionForce explosionForce;
	public BoxCollider2D glassShadow;

	AudioSource source;

	SpriteRenderer sr;


	// Use this for initialization
	void Start()
	{
		sr = GetComponent<SpriteRenderer>();
		explodable = GetComponent<Explodable>();
		explosionForce = GetComponent<ExplosionForce>();
		explodable.fragmentInEditor();

		if (OthersManager.instance.info.isSound)
		{
			source = gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.clip = OthersManager.instance.glassBrakeAudio;
			source.pitch = UnityEngine.Random.Range(1.0f, 2.0f);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(isBreak)
		{
			return;
		}
		if(other.gameObject.tag == "Player")
		{
			if(BaseScoreManager.instance)
				BaseScoreManager.instance.IncPoints(1);

			Debug.Log("Glass OnTriggerEnter2D");
			isBreak = true;
			sr.enabled = false;
			glassShadow.gameObject.SetActive(false);
			if(source)
			{
				source.Play();
			}
			explodable.explode();
			explosionForce.doExplosion(other.transform.position);
			// Invoke looks the method up by its name string, so renaming DestroyFragments would
			// silently stop this call.
			Invoke("DestroyFragments", 2f);

			Destroy(this.gameObject, 2f);
		}
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		// Collisions go through the trigger handler, so solid and trigger glass break the same
		// way; coll.collider is the other object's collider.
		OnTriggerEnter2D(coll.collider);
	}

	void DestroyFragments()
	{
		explodable.deleteFragments();
	}
}

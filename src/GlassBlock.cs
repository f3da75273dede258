/*
 * Glass block that breaks once when any collision has a relative speed above 9, with no tag check.
 * It scores a point, explodes with force from the other object's position, passes 4 and 6 to
 * RandomDestroyFragments, hides its sprite, plays the break sound if present and destroys itself
 * after 2 s.
 */
using UnityEngine;

public class GlassBlock : MonoBehaviour
{

	bool isBreak;
	Explodable explodable;
	
	ExplosionForce explosionForce;
	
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
	
	/// <summary>
	/// Trigger contacts do nothing; only collisions can break the block.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		
	}
	
	void OnCollisionEnter2D(Collision2D coll)
	{
		if(isBreak)
		{
			return;
		}
		
		// The threshold is strict, so a hit at exactly 9 leaves the block intact.
		if(coll.relativeVelocity.magnitude > 9f)
		{
			if (BaseScoreManager.instance)
				BaseScoreManager.instance.IncPoints(1);

			isBreak = true;
			explodable.explode();
			explosionForce.doExplosion(coll.transform.position);
			explodable.RandomDestroyFragments(4f, 6f);
			sr.enabled = false;
			if (source)
			{
				source.Play();
			}
			Destroy(this.gameObject, 2f);
		}
	}
}

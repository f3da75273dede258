/*
 * Sits on each ragdoll body part and reacts to collisions with anything not tagged Player. It
 * counts open contacts, spawns blood sized by impact strength and, on hits with a relative speed
 * of 7 or more, flashes the sprite red and reports damage to BaseScoreManager. Above 15 it also
 * triggers slow motion, and it plays a knock sound. Ragdoll reads IsContact through its collected
 * list of parts. Start must run before the first collision, because sr, the colors and the
 * optional source are set there.
 */
using UnityEngine;
using System.Collections;

public class ContactWithRagdoll : MonoBehaviour
{
	public float minAngleHingeJoint;
	public float maxAngleHingeJoint;

	bool isAnimatedColor;

	Color color1;
	Color color2;

	SpriteRenderer sr;

	AudioSource source;

	int countContacts;

	// Use this for initialization
	void Start ()
	{
		sr = GetComponent<SpriteRenderer>();
		color1 = sr.color;
		color2 = OthersManager.instance.colorRed;

		if (OthersManager.instance.info.isSound)
		{
			source = gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.clip = OthersManager.instance.playerKnockAudio;
			source.pitch = UnityEngine.Random.Range(1.0f, 2.0f);
		}
	}
	
	void OnCollisionEnter2D(Collision2D coll)
	{
		// Player-tagged objects are skipped on both enter and exit, so the contact counter stays
		// balanced.
		if(coll.gameObject.tag == "Player")
		{
			return;
		}

		countContacts++;

		float power = coll.relativeVelocity.magnitude;

		if(coll.contacts.Length > 0)
		{
			// Blood is spawned for every counted contact, including hits below the damage
			// threshold.
			AddBlood(coll.contacts[0].point, power, coll.gameObject.tag);
		}

		if(power < 7)
		{
			return;
		}

		// While a flash is running, further hits neither restart it nor add damage, slow motion or
		// sound.
		if(isAnimatedColor)
		{
			return;
		}

		StartCoroutine(ViewDamage());
		BaseScoreManager.instance.IncDamage(power);

		if(power > 15)
		{
			BaseScoreManager.instance.SlowMotion();
		}

		if(source && !source.isPlaying)
		{
			source.Play();
		}
	}

	void OnCollisionExit2D(Collision2D coll)
	{
		if(coll.gameObject.tag == "Player")
		{
			return;
		}
		
		countContacts--;
	}

	public IEnumerator ViewDamage()
	{
		isAnimatedColor = true;
		
		float ElapsedTime = 0f;
		float TotalTime = 0.4f;

		// The flash lasts 0.8 s: it fades toward red over 0.4 s, then back; e.g. at 0.6 s the
		// second lerp uses t = (0.6 - 0.4) / 0.4 = 0.5.
		while(ElapsedTime < TotalTime * 2f)
		{
			ElapsedTime += Time.deltaTime;
			if (ElapsedTime < TotalTime)
			{
				sr.color = Color.Lerp(color1, color2, ElapsedTime / TotalTime);
			}
			else
			{
				sr.color = Color.Lerp(color2, color1, (ElapsedTime - TotalTime) / TotalTime);
			}
			yield return null;
		}
		
		isAnimatedColor = false;
	}

	public bool IsContact()
	{
		return countContacts > 0;
	}

	void AddBlood(Vector2 pos, float power, string tagContact)
	{
		if(OthersManager.instance.info.isBlood)
		{
			GameObject go = null;
			float maxPower = 15f;
			float middlePower = 10f;
			float minPower = 5f;
			// An Arrow tag takes priority over power; otherwise the strict thresholds 15, 10 and 5
			// choose a prefab, e.g. power 12 picks the middle one, and power 5 or less spawns
			// nothing.
			if(tagContact == "Arrow")
			{
				go = Instantiate(CarsManager.instance.prefabBloodArrow, pos, Quaternion.identity);
			}
			else if(power > maxPower)
			{
				go = Instantiate(CarsManager.instance.prefabBloodMax, pos, Quaternion.identity);
			}
			else if(power > middlePower)
			{
				go = Instantiate(CarsManager.instance.prefabBloodMiddle, pos, Quaternion.identity);
			}
			else if(power > minPower)
			{
				go = Instantiate(CarsManager.instance.prefabBloodMin, pos, Quaternion.identity);
			}

			if(go)
			{
				Destroy(go, 7f);
			}
		}
	}
}

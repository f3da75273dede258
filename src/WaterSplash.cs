/*
 * Destroys the splash after its particle system's duration and lets callers change the particles'
 * start speed; with no ParticleSystem, neither happens.
 */
using UnityEngine;

public class WaterSplash : MonoBehaviour {

	ParticleSystem ps;

	// Use this for initialization
	void Start ()
	{
		ps = GetComponent<ParticleSystem>();
		if(ps)
		{
			Destroy(this.gameObject, ps.duration);
		}
	}

	public void SetSpeedParticles(float speed)
	{
		if(ps)
		{
			ParticleSystem.MainModule main = ps.main;
			// The MainModule copy still writes through to the particle system, so no assignment
			// back is needed.
			main.startSpeed = speed;
		}
	}

}

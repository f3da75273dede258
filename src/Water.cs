/*
 * Sizes two wave meshes to the sprite's area at Start, then hides the sprite so only the waves
 * show. It spawns a splash wherever a collider enters or leaves the trigger, using the larger
 * prefab for speeds above 5.
 */
using UnityEngine;

public class Water : MonoBehaviour {

	public WaterSplash prefabWaterSplashMax;
	public WaterSplash prefabWaterSplashMin;

	public WaveMesh wave1;
	public WaveMesh wave2;
	public float period1 = 2f;
	public float period2 = 4f;

	SpriteRenderer sr;

	// Use this for initialization
	void Start ()
	{
		sr = GetComponent<SpriteRenderer>();

		RefreshWave(wave1, period1);
		RefreshWave(wave2, period2);

		sr.enabled = false;
	}

	void RefreshWave(WaveMesh wave, float period)
	{
		// Sprite size times scale gives the world size; e.g. a 4 x 2 sprite at scale 3 gives a
		// width of 12, and the wave's width is set to 6.
		float width = sr.size.x * transform.localScale.x;
		float height = sr.size.y * transform.localScale.y;

		// The inverse scale cancels this object's scale, so the wave's width and height are in
		// world units.
		wave.transform.localScale = new Vector3(1f / transform.localScale.x, 1f / transform.localScale.y, 1f / transform.localScale.z);
		wave.width = width / 2f;
		wave.height = height;
		wave.period = period;
		// This places the wave's origin at the sprite's bottom-left corner in local space.
		wave.transform.localPosition = new Vector3(-sr.size.x / 2f, -sr.size.y / 2f, 0);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		AddSplash(other);
	}

	void OnTriggerExit2D(Collider2D other)
	{
		AddSplash(other);
	}

	void AddSplash(Collider2D other)
	{
		WaterSplash splash;
		// The collider must have an attached Rigidbody2D; the speed comparison is strict.
		if(other.attachedRigidbody.velocity.magnitude > 5f)
		{
			splash = Instantiate(prefabWaterSplashMax);
		}
		else
		{
			splash = Instantiate(prefabWaterSplashMin);
		}
		splash.transform.position = other.transform.position;
	}
}

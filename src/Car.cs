/*
 * Drives a 2D car through two wheel-joint motors and carries a ragdoll rider that stays
 * non-physical until Eject. The motor speed and eject strength come from CarsManager's current car
 * parameters, or from built-in defaults when there is no CarsManager. Start disables the ragdoll's
 * physics and sets the motor speed; RunOn and RunOff only toggle the motors, so the speed set in
 * Start is kept. Update estimates speed from frame-to-frame movement and uses it to unfreeze the
 * body's rotation and raise the engine pitch, and it fades the volume once the ragdoll flies.
 * Eject detaches the rider, launches it along an angle scaled by the car's velocity and
 * ejectPower, and stops the motors.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
	public ParticleSystem particleSmoke;

	public WheelJoint2D wheelJoint1;
	public WheelJoint2D wheelJoint2;

	public Ragdoll ragdoll;

	[Header("Bodies")]
	public Rigidbody2D bodyCar;
	public Rigidbody2D bodyWheel1;
	public Rigidbody2D bodyWheel2;

	private Vector2 prevPos;

	[Header("Params")]
	public float[] transmissionsSpeed;
	public float[] transmissionsMotor;
	public int lastIndexTransmission;
	public int speed;

	private int carSpeed;
	private int ejectPower;

	[Header("Sound")]
	public CustomAudioSource audioSource;

	// Use this for initialization
	void Start()
	{
		ragdoll.DisablePhysic();

		prevPos = transform.position;
		lastIndexTransmission = 0;

		if(CarsManager.instance)
		{
			carSpeed = CarsManager.instance.GetCurrentCarParamValue(ParamCarType.SpeedCar);
			ejectPower = CarsManager.instance.GetCurrentCarParamValue(ParamCarType.EjectPower);
		}
		else
		{
			carSpeed = 4218;
			ejectPower = 36;
		}

		Debug.Log("carSpeed = " + carSpeed);
		Debug.Log("ejectPower = " + ejectPower);

		SetMotorForce(carSpeed);



		// The body cannot rotate until Update first measures a speed above 5.
		bodyCar.freezeRotation = true;


	}

	public void RefreshForShop()
	{
		particleSmoke.Stop();
		RefreshForMainMenu();

		if(audioSource)
		{
			audioSource.SetVolume(0);
		}
	}

	public void RefreshForMainMenu()
	{
		bodyCar.bodyType = RigidbodyType2D.Static;
		bodyWheel1.bodyType = RigidbodyType2D.Static;
		bodyWheel2.bodyType = RigidbodyType2D.Static;

		if(audioSource)
		{
			audioSource.SetVolume(audioSource.GetVolume() / 2f);
		}
	}

	void SetMotorForce(float value)
	{
		// The useMotor flags are saved and written back around the motor change, so setting the
		// speed never changes whether the motors run.
		bool useMotor1 = wheelJoint1.useMotor;
		bool useMotor2 = wheelJoint2.useMotor;

		JointMotor2D motor1 = wheelJoint1.motor;
		JointMotor2D motor2 = wheelJoint2.motor;

		// JointMotor2D is a struct, so the changed copy must be assigned back to motor for it to
		// take effect.
		motor1.motorSpeed = -value;
		motor2.motorSpeed = -value;

		wheelJoint1.motor = motor1;
		wheelJoint2.motor = motor2;

		wheelJoint1.useMotor = useMotor1;
		wheelJoint2.useMotor = useMotor2;
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		// Returning while paused also keeps a zero deltaTime out of the speed division below.
		if(Time.timeScale == 0)
		{
			return;
		}

		//при перезаходе на сцену
		if(!ragdoll.gameObject.activeSelf)
		{
			ragdoll.transform.position = transform.position;
		}

		// Distance moved this frame per second, doubled and truncated; e.g. 0.1 units in a 0.02 s
		// frame gives 0.1 / 0.02 * 2 = 10.
		speed = (int)(Vector2.Distance(prevPos, transform.position) / Time.deltaTime * 2f);

		if(speed > 5)
		{
			bodyCar.freezeRotation = false;
		}

		if(audioSource)
		{
			// Pitch is 1 + speed/40 clamped to [1, 3]; e.g. speed 40 gives 2, and speed 100 gives
			// 3.5, which is clamped to 3.
			audioSource.SetPitch(Mathf.Max(Mathf.Min(1f + speed / 40f, 3f), 1f));
		}

		if(ragdoll.IsFly() && audioSource)
		{
			// Volume falls by one third per second, so a volume of 1 reaches the floor of 0 after
			// 3 seconds.
			audioSource.SetVolume(Mathf.Max(audioSource.GetVolume() - Time.deltaTime / 3f, 0));
		}

		prevPos = transform.position;
	}

	public void RunOn()
	{
		wheelJoint1.useMotor = true;
		wheelJoint2.useMotor = true;
	}
	
	public void RunOff()
	{
		wheelJoint1.useMotor = false;
		wheelJoint2.useMotor = false;
	}

	public void Eject(float angle)
	{
		// Unparenting first lets the ragdoll move independently of the car's transform.
		ragdoll.transform.parent = null;
		ragdoll.EnablePhysic(string.Empty);

		Rigidbody2D rigidbody2D = GetComponent<Rigidbody2D>();

		// This is a unit vector for an angle in degrees, with x biased by +0.2 and then scaled by
		// the car's speed and ejectPower; e.g. angle 90 at speed 10 gives (0.2, 1) * 10 = (2, 10),
		// times the default 36 = (72, 360).
		Vector2 force = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
		float mag = Vector2.Distance(Vector2.zero, rigidbody2D.velocity);
		force.x = (force.x + 0.2f) * mag;
		force.y = (force.y + 0.0f) * mag;
		ragdoll.AddForceToAll(force * ejectPower);

		RunOff();
	}
}

/*
 * When an object tagged "Car" enters this 2D trigger, passes angleEject (60 by default) to that
 * object's Car.Eject.
 */
using UnityEngine;

public class TriggerCarEject : MonoBehaviour {

    public float angleEject = 60;

    // Use this for initialization
    void Start () {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Car")
        {
            Car car = other.gameObject.GetComponent<Car>();
            car.Eject(angleEject);
        }
    }
	
}

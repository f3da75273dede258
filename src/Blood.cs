/*
 * Fetches its own particle system on Start and logs each object its particles collide with.
 */
using UnityEngine;

public class Blood : MonoBehaviour
{
    public ParticleSystem part;

    void Start()
    {
        part = GetComponent<ParticleSystem>();
    }

    void OnParticleCollision(GameObject other) 
    {
        Debug.Log("OnParticleCollision" + other.gameObject.name);
    }



}

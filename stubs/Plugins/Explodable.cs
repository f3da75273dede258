// Stand-in for the sprite-shattering asset (Explodable / ExplosionForce): the sprite breaks into a
// few plain pieces instead of cut triangles.
using System.Collections.Generic;
using UnityEngine;

public class Explodable : MonoBehaviour
{
    public List<GameObject> fragments = new List<GameObject>();

    /// <summary>
    /// Makes four hidden quarter pieces under this object, each with its sprite and a body.
    /// </summary>
    public void fragmentInEditor()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        for (int i = 0; i < 4; i++)
        {
            GameObject fragment = new GameObject(name + "_fragment" + i);
            fragment.SetActive(false);
            fragment.transform.SetParent(transform, false);
            fragment.transform.localPosition = new Vector3((i % 2 - 0.5f) * sr.size.x / 2f, (i / 2 - 0.5f) * sr.size.y / 2f, 0);
            fragment.AddComponent<SpriteRenderer>().sprite = sr.sprite;
            fragment.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            fragments.Add(fragment);
        }
    }

    public void explode()
    {
        foreach (GameObject fragment in fragments)
        {
            fragment.transform.parent = null;
            fragment.SetActive(true);
            Rigidbody2D body = fragment.GetComponent<Rigidbody2D>();
            body.bodyType = RigidbodyType2D.Dynamic;
            body.simulated = true;
        }
        GetComponent<SpriteRenderer>().enabled = false;
        foreach (Collider2D collider in GetComponents<Collider2D>())
        {
            collider.enabled = false;
        }
    }

    public void deleteFragments()
    {
        foreach (GameObject fragment in fragments)
        {
            Destroy(fragment);
        }
        fragments.Clear();
    }

    public void RandomDestroyFragments(float min, float max)
    {
        foreach (GameObject fragment in fragments)
        {
            Destroy(fragment, Random.Range(min, max));
        }
    }
}

public class ExplosionForce : MonoBehaviour
{
    public float force = 50;
    public float radius = 5;

    /// <summary>
    /// Pushes every body within radius of position straight away from it.
    /// </summary>
    public void doExplosion(Vector3 position)
    {
        foreach (Rigidbody2D body in FindObjectsOfType<Rigidbody2D>())
        {
            Vector2 direction = body.transform.position - position;
            if (direction.magnitude <= radius)
            {
                body.AddForce(direction.normalized * force);
            }
        }
    }
}

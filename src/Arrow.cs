/*
 * A projectile that waits until Activate or Shoot makes its body dynamic and pushes it. It turns
 * to face its velocity while flying. On its first collision it pins itself to what it hit with a
 * fixed joint and moves to a non-colliding layer.
 */
using UnityEngine;

public class Arrow : BaseActivateElement
{
    public GameObject trailGameObject;

    public float forcePower = 40;
    private bool isFixedJoint;

    private Rigidbody2D rigBody2D;
    private Animator animator;

    public AudioClip soundConnect;




    private void Awake()
    {
        rigBody2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    private void Start()
    {
        Debug.Log("this.transform.right = " + transform.right);
        Debug.Log("this.transform.up = " + transform.up);
        
    }

    public override void Activate()
    {
        // Pushes along the local right axis; with the default forcePower of 40, the force has
        // magnitude 40.
        Shoot(transform.right * forcePower);
    }
   
    void Update()
    {
        if (isFixedJoint == true)
        {
            FixedJoint2D joint = GetComponent<FixedJoint2D>();
            // If the body it was pinned to is gone, the joint is switched off so the arrow is no
            // longer held.
            if (joint && joint.connectedBody == null)
            {
                joint.enabled = false;
            }
        }
        else if (rigBody2D.velocity != Vector2.zero)
        {
            Vector2 vel = GetComponent<Rigidbody2D>().velocity;
            // Faces the flight direction; for example, a velocity of (1, 1) gives 45 degrees.
            float angle = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;
            transform.eulerAngles = new Vector3(0, 0, angle);
        }
        
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (isFixedJoint) return;
        isFixedJoint = true;

        if (trailGameObject) trailGameObject.SetActive(false);

        if (animator)
        {
            animator.SetTrigger("end");
        }

        FixedJoint2D fixedJoint = gameObject.AddComponent<FixedJoint2D>();
        fixedJoint.connectedBody = coll.rigidbody;

        gameObject.layer = LayerMask.NameToLayer("IgnoreAllCollisions");
    }

    public void Shoot(Vector2 force)
    {
        if (animator)
        {
            animator.SetTrigger("fly");
        }

        rigBody2D.bodyType = RigidbodyType2D.Dynamic;

        rigBody2D.AddForce(force);
    }
}

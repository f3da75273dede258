// Stand-in for the Unity engine's 2D physics, plain: bodies move by their velocity each fixed step;
// no gravity and no collision detection (the host delivers collisions with SendMessage).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Step moves a body by its damped velocity, while joints and colliders hold data only.
    /// </summary>
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public bool simulated { get; set; } = true;
        public bool freezeRotation { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        /// <summary>
        /// Kinematic bodies stay still here, unlike Unity, where a kinematic body still moves by
        /// its velocity.
        /// </summary>
        bool Moves { get { return simulated && bodyType == RigidbodyType2D.Dynamic; } }

        public void AddForce(Vector2 force)
        {
            if (Moves) velocity += force / mass * Time.fixedDeltaTime;
        }

        public void AddTorque(float torque)
        {
            // Torque is divided by mass here, while Unity divides it by the body's rotational
            // inertia.
            if (Moves) angularVelocity += torque / mass * Time.fixedDeltaTime;
        }

        internal void Step(float dt)
        {
            if (!Moves) return;
            velocity *= 1f / (1f + dt * drag);
            angularVelocity *= 1f / (1f + dt * angularDrag);
            transform.position += (Vector3)(velocity * dt);
            if (!freezeRotation)
            {
                Vector3 e = transform.eulerAngles;
                transform.eulerAngles = new Vector3(e.x, e.y, e.z + angularVelocity * dt);
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body) return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; set; }
        public Collider2D collider { get; set; }
        public Rigidbody2D rigidbody { get; set; }
        public Transform transform { get { return gameObject.transform; } }
        public Vector2 relativeVelocity { get; set; }
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
    }

    [Serializable]
    public struct JointAngleLimits2D
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    [Serializable]
    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
    }

    public class FixedJoint2D : Joint2D { }

    public class HingeJoint2D : Joint2D
    {
        public bool useLimits { get; set; }
        public JointAngleLimits2D limits { get; set; }
    }

    public class WheelJoint2D : Joint2D
    {
        public bool useMotor { get; set; }
        public JointMotor2D motor { get; set; }
    }
}

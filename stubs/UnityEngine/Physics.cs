// Stand-in for the Unity engine (UnityEngine): rigidbodies moved by their velocity, colliders, contacts and layers; no gravity, no collision detection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody2D : Component
    {
        // A body's motion is not serialized: a clone starts at rest. It ends when its object goes inactive.
        [NonSerialized] public Vector2 velocity;
        [NonSerialized] public float angularVelocity;       // degrees per second around z
        public bool isKinematic;
        public float mass = 1f;

        public void AddForce(Vector2 force)
        {
            if (!isKinematic) velocity += force * Time.fixedDeltaTime / mass;
        }

        public void AddTorque(float torque)
        {
            if (!isKinematic) angularVelocity += torque * Time.fixedDeltaTime / mass;
        }

        // Called by the engine each frame for each active body.
        internal void Simulate(float dt)
        {
            Transform t = transform;
            Vector3 p = t.position;
            t.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            if (angularVelocity != 0f) t.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * t.rotation;
        }
    }

    public class Rigidbody : Component
    {
        [NonSerialized] public Vector3 angularVelocity;     // radians per second
        public float maxAngularVelocity = 7f;

        // The torque is in the body's own axes; the spin is capped at maxAngularVelocity.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // Unit mass and inertia: Force and Acceleration act over a fixed step, the others at once.
            Vector3 w = transform.rotation * torque;
            angularVelocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? w * Time.fixedDeltaTime : w;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D { }

    public class PolygonCollider2D : Collider2D { }

    // A contact as one object sees it: the fields describe the other object.
    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Collider2D collider { get; }
        public Transform transform => gameObject.transform;

        internal Collision2D(GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider2D>();
        }
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            ignored.RemoveWhere(p => p.Item1 == null || p.Item2 == null); // drop pairs with destroyed colliders
            if (collider1 == null || collider2 == null) return;
            if (ignore) { if (!Ignored(collider1, collider2)) ignored.Add((collider1, collider2)); }
            else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
        }

        internal static bool Ignored(Collider2D a, Collider2D b) => ignored.Contains((a, b)) || ignored.Contains((b, a));

        internal static void ResetState() { ignored.Clear(); }
    }

    public struct LayerMask
    {
        // Unity's built-in layers; user layers are not defined here.
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                default: return -1;
            }
        }
    }
}

// A stand-in for the Unity engine, not Unity itself: plain 2D physics with axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        internal Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            this.force.x += force.x;
            this.force.y += force.y;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal abstract Vector2 Size { get; }

        protected Vector2 Scaled(float width, float height) => new Vector2(width * Math.Abs(transform.localScale.x), height * Math.Abs(transform.localScale.y));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => Scaled(size.x, size.y);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// The circle is tested as a square with side 2 × radius, where Unity tests a true circle.
        /// </summary>
        internal override Vector2 Size => Scaled(2 * radius, 2 * radius);
    }

    public class Collision2D
    {
        public readonly GameObject gameObject;
        public readonly Collider2D collider;

        internal Collision2D(Collider2D other)
        {
            gameObject = other.gameObject;
            collider = other;
        }
    }

    public static partial class Engine
    {
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static void Physics()
        {
            Rigidbody2D[] bodies = Object.FindObjectsOfType<Rigidbody2D>();
            foreach (Rigidbody2D body in bodies)
            {
                if (!body.isKinematic)
                {
                    body.velocity.y -= gravity * frameTime;
                }
                // Forces still change a kinematic body's velocity here; in Unity a kinematic
                // Rigidbody2D is not moved by AddForce.
                body.velocity.x += body.force.x * frameTime;
                body.velocity.y += body.force.y * frameTime;
                body.force = new Vector2(0, 0);
                body.transform.position += (Vector3)body.velocity * frameTime;
            }
            // Unlike Unity's solver, which pushes overlapping bodies apart, the stub leaves
            // overlaps alone except for setting a falling body on a top below it.
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            // A falling body that meets a collider whose top is below its centre stands on it.
            foreach (Rigidbody2D body in bodies.Where(b => !b.isKinematic && b.velocity.y < 0))
            {
                Collider2D own = colliders.FirstOrDefault(c => c.gameObject == body.gameObject && !c.isTrigger);
                if (own == null)
                {
                    continue;
                }
                foreach (Collider2D other in colliders.Where(c => c.gameObject != own.gameObject && !c.isTrigger && Touching(own, c)))
                {
                    float top = other.transform.position.y + other.Size.y / 2;
                    if (top < body.transform.position.y)
                    {
                        body.transform.position.y = top + own.Size.y / 2;
                        body.velocity.y = 0;
                    }
                }
            }
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D a in colliders.Where(c => c.GetComponent<Rigidbody2D>() != null))
            {
                foreach (Collider2D b in colliders.Where(c => c.gameObject != a.gameObject && Touching(a, c)))
                {
                    touching.Add(a.id < b.id ? (a, b) : (b, a));
                }
            }
            foreach ((Collider2D a, Collider2D b) in touching.Except(contacts).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    SendTo(a.gameObject, "OnTriggerEnter2D", b);
                    SendTo(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    SendTo(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                    SendTo(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
            // Only collision exits are sent. Unity also sends OnTriggerExit2D and the Stay
            // messages, which this stub never sends.
            foreach ((Collider2D a, Collider2D b) in contacts.Except(touching).Where(p => !p.Item1.isTrigger && !p.Item2.isTrigger).ToList())
            {
                SendTo(a.gameObject, "OnCollisionExit2D", new Collision2D(b));
                SendTo(b.gameObject, "OnCollisionExit2D", new Collision2D(a));
            }
            contacts = touching;
        }

        static bool Touching(Collider2D a, Collider2D b)
        {
            // Edges that meet count as touching.
            return Math.Abs(a.transform.position.x - b.transform.position.x) <= (a.Size.x + b.Size.x) / 2 + 1e-4f
                && Math.Abs(a.transform.position.y - b.transform.position.y) <= (a.Size.y + b.Size.y) / 2 + 1e-4f;
        }
    }
}

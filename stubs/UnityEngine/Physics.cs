// A plain stand-in for the Unity engine's physics: bodies with mass, drag and gravity, and box
// colliders. A body's box is swept from where it was to where it goes in each step, so a fast body
// can't pass through a collider in one step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        VelocityChange
    }

    public class Collision
    {
        public Collider collider;
    }

    // A box, its centre at its Transform
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);
        public bool isTrigger;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        // The colliders this body touches
        readonly HashSet<Collider> contacts = new HashSet<Collider>();

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force)
        {
            Vector3 change = new Vector3(x, y, z);
            velocity += mode == ForceMode.VelocityChange ? change : change * (Time.deltaTime / mass);
        }

        // One physics step: gravity and drag, then the move, stopped or carried by what it meets
        internal void Step(float step)
        {
            velocity.y -= 9.81f * step;
            velocity *= Math.Max(0f, 1f - drag * step);
            Collider own = GetComponent<Collider>();
            Vector3 half = own.size * 0.5f;
            Vector3 from = position;
            Vector3 to = from + velocity * step;
            foreach (Collider other in Object.FindObjectsOfType<Collider>().Where(c => c != own))
            {
                float t = Sweep(from, to, half, other);
                if (t < 0f)
                {
                    contacts.Remove(other);
                    continue;
                }
                bool entered = contacts.Add(other);
                if (other.isTrigger)
                {
                    if (entered)
                    {
                        other.SendMessage("OnTriggerEnter", own);
                    }
                    continue;
                }
                float top = other.transform.position.y + other.size.y * 0.5f;
                if (from.y - half.y >= top - 0.01f)
                {
                    // Came from above: rests on its top
                    to.y = top + half.y;
                    velocity.y = Math.Max(0f, velocity.y);
                }
                else
                {
                    to = from + (to - from) * t;
                    velocity = new Vector3(0f, 0f, 0f);
                }
                if (entered)
                {
                    SendMessage("OnCollisionEnter", new Collision { collider = other });
                }
            }
            position = to;
        }

        // The first part (0 to 1) of the move from a to b at which a box of that half size touches
        // the collider, or -1 when it doesn't
        static float Sweep(Vector3 a, Vector3 b, Vector3 half, Collider other)
        {
            float first = 0f;
            float last = 1f;
            for (int axis = 0; axis < 3; axis++)
            {
                float start = a[axis] - other.transform.position[axis];
                float move = b[axis] - a[axis];
                float reach = half[axis] + other.size[axis] * 0.5f + 0.001f;
                if (Math.Abs(move) < 1e-6f)
                {
                    if (Math.Abs(start) > reach)
                    {
                        return -1f;
                    }
                    continue;
                }
                float enter = (-reach - start) / move;
                float leave = (reach - start) / move;
                first = Math.Max(first, Math.Min(enter, leave));
                last = Math.Min(last, Math.Max(enter, leave));
                if (first > last)
                {
                    return -1f;
                }
            }
            return first;
        }
    }
}

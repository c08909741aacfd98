// Stand-in for Unity's 2D physics: rigidbodies move by their velocity each fixed step, and
// overlapping colliders send OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D. Shapes are
// axis-aligned boxes and circles taken from position and scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float drag;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Rigidbody2D attachedBody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal Vector2 centre => transform.TransformPoint(offset);
        internal virtual Vector2 halfSize => new Vector2(Math.Abs(transform.lossyScale.x) / 2, Math.Abs(transform.lossyScale.y) / 2);
        internal virtual float worldRadius => -1;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 halfSize => new Vector2(Math.Abs(transform.lossyScale.x * size.x) / 2, Math.Abs(transform.lossyScale.y * size.y) / 2);
    }

    /// <summary>
    /// Checked as a box sized by the transform's scale; Unity uses the polygon's own points.
    /// </summary>
    public class PolygonCollider2D : Collider2D { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float worldRadius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
        internal override Vector2 halfSize => new Vector2(worldRadius, worldRadius);
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        // Each touching pair: the collider moved by a rigidbody first.
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static bool live(Collider2D c) => !c.destroyed && c.enabled && c.gameObject.isLive && c.gameObject.activeInHierarchy;

        internal static void step(float dt)
        {
            foreach (Rigidbody2D body in Runtime.bodies)
            {
                if (body.destroyed || !body.gameObject.isLive || !body.gameObject.activeInHierarchy)
                {
                    continue;
                }
                body.velocity += gravity * body.gravityScale * dt;
                body.velocity = body.velocity * (1f / (1f + body.drag * dt));
                body.transform.position += (Vector3)(body.velocity * dt);
            }

            List<Collider2D> all = Runtime.colliders.FindAll(live);
            // Each collider's rigidbody, worked out once for this step.
            Dictionary<Collider2D, Rigidbody2D> bodyOf = new Dictionary<Collider2D, Rigidbody2D>();
            foreach (Collider2D c in all)
            {
                bodyOf[c] = c.attachedBody;
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D a in all)
            {
                if (bodyOf[a] == null)
                {
                    continue;
                }
                foreach (Collider2D b in all)
                {
                    if (bodyOf[b] != bodyOf[a] && !now.Contains((b, a)) && overlap(a, b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            // Every overlapping pair gets trigger messages whether or not either collider has
            // isTrigger set; Unity sends them only when one does, and makes solid pairs collide
            // instead.
            foreach ((Collider2D, Collider2D) pair in now)
            {
                tell(pair, contacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
            foreach ((Collider2D, Collider2D) pair in contacts)
            {
                if (!now.Contains(pair))
                {
                    tell(pair, "OnTriggerExit2D");
                }
            }
            contacts = now;
        }

        static bool overlap(Collider2D a, Collider2D b)
        {
            Vector2 d = a.centre - b.centre;
            Vector2 ha = a.halfSize, hb = b.halfSize;
            if (a.worldRadius >= 0 && b.worldRadius >= 0)
            {
                return d.magnitude < a.worldRadius + b.worldRadius;
            }
            if (a.worldRadius >= 0 || b.worldRadius >= 0)
            {
                // Circle against box: the nearest point of the box to the circle's centre.
                Collider2D circle = a.worldRadius >= 0 ? a : b;
                Collider2D box = circle == a ? b : a;
                Vector2 h = box.halfSize;
                Vector2 c = circle.centre - box.centre;
                Vector2 nearest = new Vector2(Mathf.Clamp(c.x, -h.x, h.x), Mathf.Clamp(c.y, -h.y, h.y));
                return (c - nearest).magnitude < circle.worldRadius;
            }
            return Math.Abs(d.x) < ha.x + hb.x && Math.Abs(d.y) < ha.y + hb.y;
        }

        // Both colliders' objects hear of each other, and so do the rigidbodies' objects.
        static void tell((Collider2D a, Collider2D b) pair, string message)
        {
            HashSet<GameObject> toldA = new HashSet<GameObject> { pair.a.gameObject };
            HashSet<GameObject> toldB = new HashSet<GameObject> { pair.b.gameObject };
            if (pair.a.attachedBody != null) toldA.Add(pair.a.attachedBody.gameObject);
            if (pair.b.attachedBody != null) toldB.Add(pair.b.attachedBody.gameObject);
            foreach (GameObject go in toldA) tellObject(go, message, pair.b);
            foreach (GameObject go in toldB) tellObject(go, message, pair.a);
        }

        static void tellObject(GameObject go, string message, Collider2D other)
        {
            if (go.destroyed || other.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    Runtime.send(mb, message, other);
                }
            }
        }
    }
}

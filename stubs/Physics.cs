// Stand-in for Unity's 2D physics: box colliders, bodies that move, fall and land, trigger
// messages and OverlapCircle. Not Unity's physics engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // An axis-aligned box of size around its object's position.
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal Vector2 Gap(Vector2 p)
        {
            Vector3 c = transform.position;
            return new Vector2(Math.Abs(p.x - c.x) - size.x / 2, Math.Abs(p.y - c.y) - size.y / 2);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                Vector2 gap = c.Gap(point);
                float dx = Math.Max(gap.x, 0), dy = Math.Max(gap.y, 0);
                if ((layerMask & 1 << c.gameObject.layer) != 0 && dx * dx + dy * dy <= radius * radius) return c;
            }
            return null;
        }

        internal static void Step(float dt)
        {
            var colliders = Object.FindObjectsOfType<Collider2D>();
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity.y -= 9.81f * body.gravityScale * dt;
                Vector3 p = body.transform.position;
                Vector3 next = p + (Vector3)body.velocity * dt;
                var own = body.GetComponent<Collider2D>();
                Vector2 half = own == null ? Vector2.zero : own.size * 0.5f;
                // Comes to rest on top of a solid collider that it falls onto.
                foreach (var c in colliders.Where(c => !c.isTrigger && c != own))
                {
                    float top = c.transform.position.y + c.size.y / 2;
                    // Bodies only land on the top face of solid colliders. Side and ceiling
                    // contacts are not resolved, unlike Unity, which separates overlapping
                    // colliders on every side.
                    if (body.velocity.y <= 0 && p.y - half.y >= top - 0.001f && next.y - half.y < top && c.Gap(next).x < half.x)
                    {
                        next.y = top + half.y;
                        body.velocity.y = 0;
                    }
                }
                body.transform.position = next;
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector2 gap = a.Gap(b.transform.position);
                    if ((a.isTrigger || b.isTrigger) && gap.x < b.size.x / 2 && gap.y < b.size.y / 2) now.Add((a, b));
                }
            }
            // Only OnTriggerEnter2D is sent, even for pairs with no Rigidbody2D. Unity also sends
            // OnTriggerStay2D and OnTriggerExit2D and needs a body on one side.
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)))
            {
                if (a.gameObject.activeInHierarchy) a.gameObject.SendMessage("OnTriggerEnter2D", b);
                if (b.gameObject.activeInHierarchy) b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
            touching = now;
        }
    }
}

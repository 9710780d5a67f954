// Stand-in for Unity's 2D physics: circle colliders, trigger enter/exit messages, rigidbodies that
// move by their velocity, OverlapCircle and Raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Colliders are circles by centre distance; a pair with a trigger gets enter and exit messages
    /// even when neither has a Rigidbody2D, which Unity requires.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual float Radius { get { return 0f; } }
        internal bool Live { get { return this && enabled && gameObject.activeInHierarchy; } }
        internal bool Touches(Vector2 point, float radius) { return Vector3.Distance(transform.position, point) < Radius + radius; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius { get { return radius; } }
    }

    /// <summary>
    /// No gravity, mass or drag: the body moves only by velocity, while a default Unity Rigidbody2D
    /// also falls under gravity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>Unity's default force mode on a mass of 1: the force acts over one 0.02 s physics step.</summary>
        public void AddForce(Vector2 force) { velocity = (Vector3)velocity + (Vector3)force * 0.02f; }
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Simulate()
        {
            foreach (var g in World.objects.Where(g => g.activeInHierarchy).ToArray())
                foreach (var rb in g.components.OfType<Rigidbody2D>())
                    g.transform.position += (Vector3)rb.velocity * Time.deltaTime;
            var live = World.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.Live).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if ((live[i].isTrigger || live[j].isTrigger) && Body(live[i]) != Body(live[j])
                        && live[i].Touches(live[j].transform.position, live[j].Radius))
                        now.Add((live[i], live[j]));
            foreach (var p in contacts.Where(p => !now.Contains(p)).ToArray()) Send(p, "OnTriggerExit2D");
            foreach (var p in now.Where(p => !contacts.Contains(p)).ToArray()) Send(p, "OnTriggerEnter2D");
            contacts = now;
        }

        /// <summary>Colliders on one rigidbody, or on one object, never touch each other.</summary>
        static Component Body(Collider2D c) { return (Component)c.GetComponentInParent<Rigidbody2D>() ?? c.transform; }

        static void Send((Collider2D a, Collider2D b) p, string message)
        {
            Notify(p.a, p.b, message);
            Notify(p.b, p.a, message);
        }

        static void Notify(Collider2D self, Collider2D other, string message)
        {
            if (!self) return;
            foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (b && b.enabled && self.gameObject.activeInHierarchy) b.Message(message, other);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return World.objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<Collider2D>()).FirstOrDefault(c => c.Live && c.Touches(point, radius));
        }

        /// <summary>A collider on the mask that the segment from origin along direction meets.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // Returns the first match in object order, not the nearest one along the ray as Unity
            // does.
            Vector3 d = ((Vector3)direction).normalized;
            Func<Collider2D, float> along = c => Math.Clamp(Vector3.Dot(c.transform.position - (Vector3)origin, d), 0, distance);
            return new RaycastHit2D
            {
                collider = World.objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                    .SelectMany(g => g.components.OfType<Collider2D>())
                    .FirstOrDefault(c => c.Live && c.Touches((Vector3)origin + d * along(c), 0))
            };
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }
}

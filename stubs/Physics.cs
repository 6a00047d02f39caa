// Stand-in for Unity (UnityEngine): 2D bodies, colliders, contacts, raycasts and layers, with no
// simulation: nothing moves by its velocity and no contact is found; the host sends the contact
// messages. Written for this project's scripts; it is not the engine.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;
        public bool simulated = true;
        public bool isKinematic;
        private Vector2 force;

        /// <summary>
        /// The force acts at the next physics step, after FixedUpdate, for one fixed step.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            this.force += force;
        }

        internal void Step()
        {
            velocity += force / mass * Engine.fixedStep;
            force = Vector2.zero;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    /// <summary>
    /// A contact, built by the host: the other object and the points where they touch.
    /// </summary>
    public class Collision2D
    {
        private Vector2[] points;

        public Collision2D(GameObject other, params Vector2[] points)
        {
            gameObject = other;
            this.points = points;
        }

        public GameObject gameObject { get; }

        public int contactCount
        {
            get { return points.Length; }
        }

        public ContactPoint2D GetContact(int index)
        {
            return new ContactPoint2D { point = points[index] };
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            return Raycast(origin, direction, distance, ~(1 << 2));
        }

        /// <summary>
        /// The nearest enabled box collider on an active object of the mask's layers that the ray
        /// meets within the distance; distance 0 when the ray starts inside it.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D nearest = new RaycastHit2D();
            Vector2 d = direction / direction.magnitude;
            foreach (GameObject g in Engine.Live().Where(g => (layerMask & (1 << g.layer)) != 0))
            {
                foreach (BoxCollider2D box in g.GetComponents<BoxCollider2D>().Where(b => b.enabled))
                {
                    Vector3 s = g.transform.lossyScale;
                    Vector2 centre = (Vector2)g.transform.position + new Vector2(box.offset.x * s.x, box.offset.y * s.y);
                    Vector2 half = new Vector2(Math.Abs(box.size.x * s.x), Math.Abs(box.size.y * s.y)) / 2;
                    float near = Enter(origin.x, d.x, centre.x, half.x, out float farX);
                    float nearY = Enter(origin.y, d.y, centre.y, half.y, out float farY);
                    near = Math.Max(Math.Max(near, nearY), 0);
                    if (near <= Math.Min(farX, farY) && near <= distance && (nearest.collider == null || near < nearest.distance))
                    {
                        nearest = new RaycastHit2D { collider = box, distance = near };
                    }
                }
            }
            return nearest;
        }

        /// <summary>
        /// Where along one axis the ray enters and leaves the slab centre ± half.
        /// </summary>
        private static float Enter(float origin, float d, float centre, float half, out float leave)
        {
            if (d == 0)
            {
                bool inside = Math.Abs(origin - centre) <= half;
                leave = inside ? float.PositiveInfinity : float.NegativeInfinity;
                return float.NegativeInfinity;
            }
            float a = (centre - half - origin) / d;
            float b = (centre + half - origin) / d;
            leave = Math.Max(a, b);
            return Math.Min(a, b);
        }
    }

    public struct LayerMask
    {
        private static string[] names;
        private int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>
        /// The mask of the named layers, as ProjectSettings/TagManager.asset lists them.
        /// </summary>
        public static int GetMask(params string[] layerNames)
        {
            names ??= File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))
                .SkipWhile(l => l.Trim() != "layers:").Skip(1)
                .TakeWhile(l => l.StartsWith("  -")).Select(l => l.Substring(3).Trim()).ToArray();
            return layerNames.Select(n => Array.IndexOf(names, n)).Where(i => i >= 0).Aggregate(0, (mask, i) => mask | 1 << i);
        }
    }
}

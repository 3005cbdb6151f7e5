// Stand-in for the Unity 3.x engine's physics, kept plain: every collider is a box, the character
// controller lands on what it comes down onto, triggers report overlaps, rays test boxes.
// No rigid-body dynamics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Intersects(Bounds b)
        {
            return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        }

        /// <summary>The world box around these local bounds moved by a transform.</summary>
        internal static Bounds World(Transform t, Bounds local)
        {
            Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 p = t.TransformPoint(corner);
                lo = Vector3.Min(lo, p); hi = Vector3.Max(hi, p);
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
        public Bounds bounds { get { return Bounds.World(transform, LocalBounds); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        internal override Bounds LocalBounds { get { return sharedMesh != null ? sharedMesh.bounds : new Bounds(); } }
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public Vector3 center;
        public bool isGrounded { get; private set; }
        internal override Bounds LocalBounds { get { return new Bounds(center, new Vector3(radius * 2, height, radius * 2)); } }

        /// <summary>Moves, and lands on top of a non-trigger collider it comes down onto.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            float bottomBefore = bounds.min.y;
            transform.position += motion;
            isGrounded = false;
            if (!enabled || motion.y > 0) return CollisionFlags.None;
            Bounds me = bounds;
            foreach (Collider other in Physics.Solid())
            {
                if (other == this || other.transform.IsChildOf(transform)) continue;
                Bounds b = other.bounds;
                if (!me.Intersects(b) || bottomBefore < b.max.y - 0.05f) continue;
                transform.position += new Vector3(0, b.max.y - me.min.y, 0);
                isGrounded = true;
                return CollisionFlags.Below;
            }
            return CollisionFlags.None;
        }
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public float mass = 1;
        public RigidbodyConstraints constraints;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct LayerMask
    {
        public int value;
        /// <summary>
        /// Returns 0 for any name, whereas Unity gives the index of the named layer and -1 for a
        /// name that does not exist.
        /// </summary>
        public static int NameToLayer(string layerName) { return 0; }
        public static explicit operator LayerMask(int layer) { return new LayerMask { value = layer }; }
    }

    /// <summary>Editor drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        internal static void Reset() { touching.Clear(); gravity = new Vector3(0, -9.81f, 0); }

        static IEnumerable<Collider> Live()
        {
            return Engine.SceneObjects().Where(g => g.live).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToArray();
        }

        internal static IEnumerable<Collider> Solid() { return Live().Where(c => !c.isTrigger); }

        /// <summary>Sends OnTriggerEnter/Stay/Exit to the scripts on both objects of each overlap.</summary>
        internal static void Simulate()
        {
            Collider[] all = Live().ToArray();
            Bounds[] boxes = all.Select(c => c.bounds).ToArray();
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            // A pair counts when either side is a trigger on another object, with no Rigidbody
            // needed, whereas Unity sends trigger messages only when one of the two also has a
            // Rigidbody or CharacterController.
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && boxes[i].Intersects(boxes[j]))
                        now.Add(new KeyValuePair<Collider, Collider>(all[i], all[j]));
            foreach (var pair in now) Notify(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching.ToArray()) if (!now.Contains(pair) && pair.Key && pair.Value) Notify(pair, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Notify(KeyValuePair<Collider, Collider> pair, string message)
        {
            foreach (MonoBehaviour b in pair.Key.gameObject.components.OfType<MonoBehaviour>().ToArray()) if (pair.Key && pair.Value) Engine.Send(b, message, pair.Value);
            foreach (MonoBehaviour b in pair.Value.gameObject.components.OfType<MonoBehaviour>().ToArray()) if (pair.Key && pair.Value) Engine.Send(b, message, pair.Key);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
        {
            RaycastHit hit;
            return Cast(origin, direction.normalized, distance, out hit);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit)
        {
            return Cast(start, (end - start).normalized, (end - start).magnitude, out hit);
        }

        /// <summary>As in Unity, a ray starting inside a collider does not hit it; one starting on its
        /// surface hits it only when it heads into it.</summary>
        static bool StartsInside(Vector3 o, Vector3 d, Bounds b)
        {
            const float eps = 1e-3f;
            bool onFace = false;
            for (int axis = 0; axis < 3; axis++)
            {
                float p = o[axis], lo = b.min[axis], hi = b.max[axis];
                if (p < lo - eps || p > hi + eps) return false;
                bool atLo = p < lo + eps, atHi = p > hi - eps;
                if ((atLo && d[axis] < 0) || (atHi && d[axis] > 0)) return true;
                onFace |= atLo || atHi;
            }
            return !onFace;
        }

        static bool Cast(Vector3 origin, Vector3 direction, float distance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = float.MaxValue;
            // Every live collider is tested whatever its layer, whereas Unity's Raycast and
            // Linecast without a mask leave out the Ignore Raycast layer.
            foreach (Collider c in Live())
            {
                Bounds b = c.bounds;
                if (StartsInside(origin, direction, b)) continue;
                float near = 0f, far = distance;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
                    float lo = axis == 0 ? b.min.x : axis == 1 ? b.min.y : b.min.z;
                    float hi = axis == 0 ? b.max.x : axis == 1 ? b.max.y : b.max.z;
                    if (Math.Abs(d) < 1e-6f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                if (miss || near >= best) continue;
                best = near;
                hit = new RaycastHit { collider = c, point = origin + direction * near, distance = near };
            }
            return best < float.MaxValue;
        }
    }
}

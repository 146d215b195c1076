// Stand-in for Unity's physics, kept plain: every collider is a box around its object, and ray casts
// and trigger checks test those boxes.
using System;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;

        internal virtual Vector3 halfSize => Abs(transform.lossyScale) * 0.5f;
        internal virtual Vector3 center => transform.position;

        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));

        internal bool Overlaps(Collider other)
        {
            Vector3 d = center - other.center, h = halfSize + other.halfSize;
            return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y && Math.Abs(d.z) < h.z;
        }

        // Distance along the ray to the box, or -1 when the ray misses it or starts inside it.
        internal float Hit(Vector3 origin, Vector3 dir)
        {
            Vector3 lo = center - halfSize, hi = center + halfSize;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z }, l = { lo.x, lo.y, lo.z }, h = { hi.x, hi.y, hi.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < l[i] || o[i] > h[i]) return -1;
                    continue;
                }
                float t1 = (l[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 halfSize => new Vector3(Math.Abs(size.x * transform.lossyScale.x), Math.Abs(size.y * transform.lossyScale.y), Math.Abs(size.z * transform.lossyScale.z)) * 0.5f;
    }

    /// <summary>
    /// A mesh collider is a box scaled to its object here, not the mesh's shape as in Unity.
    /// </summary>
    public class MeshCollider : Collider { }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>
        /// A box of the radius and height that ignores scale here, where Unity uses a capsule.
        /// </summary>
        internal override Vector3 halfSize => new Vector3(radius, height / 2, radius);
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        // The nearest enabled, non-trigger collider of an active object on the layers of the mask.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = ~0)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            Vector3 dir = direction.normalized;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                // Triggers are always skipped here; Unity hits them by default unless
                // queriesHitTriggers is turned off.
                if (!c.enabled || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c.Hit(origin, dir);
                if (t >= 0 && t <= maxDistance && t < hitInfo.distance) hitInfo = new RaycastHit { collider = c, distance = t };
            }
            return hitInfo.collider != null;
        }
    }
}

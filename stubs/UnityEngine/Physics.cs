// Stand-in for the Unity engine (UnityEngine): colliders, raycasts, layers and the orthographic camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        // World-space centre and half extents.
        internal virtual (Vector3 c, Vector3 h) Shape() => default;

        internal bool Overlaps(Collider o)
        {
            var (a, ah) = Shape();
            var (b, bh) = o.Shape();
            return Math.Abs(a.x - b.x) < ah.x + bh.x && Math.Abs(a.y - b.y) < ah.y + bh.y && Math.Abs(a.z - b.z) < ah.z + bh.z;
        }

        // Distance along the ray to the first hit, or -1.
        internal float Hit(Ray ray)
        {
            var (c, h) = Shape();
            Vector3 o = ray.origin, d = ray.direction;
            float tmin = 0, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float oi = o[i], di = d[i], lo = c[i] - h[i], hi = c[i] + h[i];
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return -1; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return -1;
            }
            // A ray that starts inside the box keeps tmin 0 and hits at its own origin, unlike
            // Unity, whose raycasts do not detect colliders that contain the ray's origin.
            return tmin;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override (Vector3, Vector3) Shape()
        {
            Vector3 s = transform.lossyScale;
            s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            return (transform.position + Vector3.Scale(s, center), Vector3.Scale(s, size) * 0.5f);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        // Nearest active, enabled collider on a layer of the mask within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var g in EngineLoop.s_objects.Where(g => !g.m_destroyed && g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0))
                foreach (var c in g.m_comps.OfType<Collider>())
                {
                    float t = c.enabled ? c.Hit(ray) : -1;
                    if (t >= 0 && t <= maxDistance && t < best)
                    {
                        best = t;
                        hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * t };
                    }
                }
            return hitInfo.collider != null;
        }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> s_layers = new() { ["Default"] = 0, ["UI"] = 5, ["Block"] = 8 };
        public static int NameToLayer(string layerName) => s_layers.TryGetValue(layerName, out int l) ? l : -1;
    }

    // Orthographic, looking down +z, 100 screen pixels per world unit around the camera's position.
    public class Camera : Behaviour
    {
        const float PixelsPerUnit = 100f;

        internal Vector3 ScreenToWorld(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / PixelsPerUnit, c.y + (p.y - Screen.height / 2f) / PixelsPerUnit, c.z);
        }
        /// <summary>
        /// The ray always runs along +z, whatever the camera's rotation or orthographicSize, unlike
        /// Unity, which aims it along the camera's facing and scales screen points by
        /// orthographicSize.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos) => new(ScreenToWorld(pos), Vector3.forward);
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) * PixelsPerUnit + Screen.width / 2f, (position.y - c.y) * PixelsPerUnit + Screen.height / 2f, position.z - c.z);
        }
    }
}

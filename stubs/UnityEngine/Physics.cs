// Stand-in for Unity's Camera (straight down on the table), Physics raycasts, Collider, BoxCollider and RaycastHit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Looks straight down (-y); screen x/y map to world x/z, one world unit per pixel around the camera.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns the first live, enabled Camera found, with no tag check; Unity's Camera.main
        /// returns only an enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.s_objects)
                {
                    if (go._destroyed || !go._Live) continue;
                    foreach (Component c in go._components)
                        if (c is Camera cam && cam._enabled && !cam._destroyed) return cam;
                }
                return null;
            }
        }

        /// <summary>
        /// Always casts straight down from the offset screen point, ignoring the camera's rotation
        /// and projection settings, unlike Unity, which uses both.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 a_screen)
        {
            Vector3 p = transform.position;
            return new Ray(new Vector3(p.x + a_screen.x - Screen.width / 2f, p.y, p.z + a_screen.y - Screen.height / 2f), Vector3.down);
        }

        /// <summary>z is the depth below the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 a_world)
        {
            Vector3 p = transform.position;
            return new Vector3(a_world.x - p.x + Screen.width / 2f, a_world.z - p.z + Screen.height / 2f, p.y - a_world.y);
        }

        public Vector3 ScreenToWorldPoint(Vector3 a_screen)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + a_screen.x - Screen.width / 2f, p.y - a_screen.z, p.z + a_screen.y - Screen.height / 2f);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        internal virtual bool _Raycast(Ray a_ray, out float a_distance) { a_distance = 0; return false; }
    }

    /// <summary>A box at center with size, oriented and scaled by its transform.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool _Raycast(Ray a_ray, out float a_distance)
        {
            a_distance = 0;
            Transform t = transform;
            Quaternion inv = Quaternion.Inverse(t.rotation);
            Vector3 s = t.lossyScale;
            if (s.x == 0 || s.y == 0 || s.z == 0) return false;
            Vector3 o = inv * (a_ray.origin - t.position), d = inv * a_ray.direction;
            o = new Vector3(o.x / s.x, o.y / s.y, o.z / s.z) - center;
            d = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, hh = { Math.Abs(size.x) / 2, Math.Abs(size.y) / 2, Math.Abs(size.z) / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-12f)
                {
                    if (oo[i] < -hh[i] || oo[i] > hh[i]) return false;
                    continue;
                }
                float t1 = (-hh[i] - oo[i]) / dd[i], t2 = (hh[i] - oo[i]) / dd[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmax < tmin || tmax < 0) return false;
            // A ray that starts inside the box hits at distance 0; Unity's raycasts do not report
            // a collider that contains the ray origin.
            a_distance = Math.Max(tmin, 0);
            return true;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>Active box colliders of the scene hit by the ray, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray a_ray, float a_maxDistance = float.PositiveInfinity, int a_layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (GameObject go in EngineLoop.s_objects)
            {
                if (go._destroyed || !go._Live || (a_layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go._components)
                    if (c is Collider col && col.enabled && !col._destroyed && col._Raycast(a_ray, out float dist) && dist <= a_maxDistance)
                        hits.Add(new RaycastHit { collider = col, distance = dist, point = a_ray.GetPoint(dist) });
            }
            // Hits are sorted nearest first; Unity's RaycastAll gives its results in no fixed
            // order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 a_origin, Vector3 a_direction, float a_maxDistance = float.PositiveInfinity, int a_layerMask = DefaultRaycastLayers)
            => RaycastAll(new Ray(a_origin, a_direction), a_maxDistance, a_layerMask);

        public static bool Raycast(Ray a_ray, out RaycastHit a_hit, float a_maxDistance = float.PositiveInfinity, int a_layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(a_ray, a_maxDistance, a_layerMask);
            a_hit = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static bool Raycast(Vector3 a_origin, Vector3 a_direction, out RaycastHit a_hit, float a_maxDistance = float.PositiveInfinity, int a_layerMask = DefaultRaycastLayers)
            => Raycast(new Ray(a_origin, a_direction), out a_hit, a_maxDistance, a_layerMask);

        public static bool Raycast(Ray a_ray, float a_maxDistance = float.PositiveInfinity, int a_layerMask = DefaultRaycastLayers)
            => RaycastAll(a_ray, a_maxDistance, a_layerMask).Length > 0;
    }
}

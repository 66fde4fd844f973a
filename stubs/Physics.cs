// Engine stand-in: plain physics, terrain and camera. Colliders have world bounds from their
// transform; raycasts, OverlapBox and trigger enter events work against those bounds; a terrain is
// a flat or simple height field; the camera projects by its field of view. Nothing is simulated
// beyond that (no rigid-body dynamics).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Gives colliders, raycasts, trigger-enter events, a height-function terrain and a perspective
    /// camera over axis-aligned world bounds. CollisionFlags here lacks Unity's Sides and Above, so
    /// Move reports only Below or None.
    /// </summary>
    public enum CollisionFlags { None = 0, Below = 4 }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public abstract Bounds bounds { get; }

        internal bool Live { get { return enabled && !destroyed && !go.destroyed && !go.is_asset && go.activeInHierarchy; } }

        // The pose the physics world knows: taken when the collider is added or activated and at
        // every physics step, so queries made after a move in the same frame see the old pose.
        internal Bounds pose;
        internal bool has_pose;
        internal virtual void Sync() { pose = bounds; has_pose = true; }
        internal Bounds QueryBounds { get { if (!has_pose) Sync(); return pose; } }

        internal Bounds BoxToWorld(Vector3 center, Vector3 size)
        {
            var b = new Bounds(transform.TransformPoint(center - size * 0.5f), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(corner, size)));
            }
            return b;
        }

        // Ray against this collider; a ray that starts inside it does not hit it.
        internal virtual bool Raycast(Ray ray, float max, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            var b = QueryBounds;
            if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > max) return false;
            var p = ray.GetPoint(d);
            var rel = p - b.center;
            var e = b.extents;
            Vector3 n;
            float ax = e.x > 0 ? Mathf.Abs(rel.x) / e.x : 0, ay = e.y > 0 ? Mathf.Abs(rel.y) / e.y : 0, az = e.z > 0 ? Mathf.Abs(rel.z) / e.z : 0;
            if (ax >= ay && ax >= az) n = new Vector3(Mathf.Sign(rel.x), 0, 0);
            else if (ay >= az) n = new Vector3(0, Mathf.Sign(rel.y), 0);
            else n = new Vector3(0, 0, Mathf.Sign(rel.z));
            hit = new RaycastHit { point = p, normal = n, distance = d, collider = this };
            return true;
        }

        internal virtual bool Overlaps(Collider other)
        {
            if (other is SphereCollider s && !(this is SphereCollider)) return s.Overlaps(this);
            if (other is TerrainCollider t) return t.Overlaps(this);
            return QueryBounds.Intersects(other.QueryBounds);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return BoxToWorld(center, size); } }
    }

    public class MeshCollider : Collider
    {
        public Vector3 size = Vector3.one;
        /// <summary>
        /// This MeshCollider is an axis-aligned box of size around the object's origin, while
        /// Unity's MeshCollider uses its mesh and has no size field.
        /// </summary>
        public override Bounds bounds { get { return BoxToWorld(Vector3.zero, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal float WorldRadius
        {
            get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
        }
        public override Bounds bounds { get { return new Bounds(WorldCenter, Vector3.one * (2 * WorldRadius)); } }
        Vector3 pose_center;
        float pose_radius;
        internal override void Sync() { base.Sync(); pose_center = WorldCenter; pose_radius = WorldRadius; }

        internal override bool Overlaps(Collider other)
        {
            if (!has_pose) Sync();
            if (other is SphereCollider s) { if (!s.has_pose) s.Sync(); return Vector3.Distance(pose_center, s.pose_center) <= pose_radius + s.pose_radius; }
            if (other is TerrainCollider t) return t.Overlaps(this);
            return Vector3.Distance(other.QueryBounds.ClosestPoint(pose_center), pose_center) <= pose_radius;
        }

        internal override bool Raycast(Ray ray, float max, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            if (!has_pose) Sync();
            Vector3 c = pose_center; float r = pose_radius;
            Vector3 oc = ray.origin - c;
            if (oc.sqrMagnitude <= r * r) return false;
            float b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - r * r);
            if (disc < 0) return false;
            float d = -b - Mathf.Sqrt(disc);
            if (d < 0 || d > max) return false;
            var p = ray.GetPoint(d);
            hit = new RaycastHit { point = p, normal = (p - c).normalized, distance = d, collider = this };
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        public override Bounds bounds
        {
            get
            {
                float h = Mathf.Max(height, 2 * radius);
                var size = direction == 0 ? new Vector3(h, 2 * radius, 2 * radius) : direction == 1 ? new Vector3(2 * radius, h, 2 * radius) : new Vector3(2 * radius, 2 * radius, h);
                // The capsule is treated as its bounding box, so rays and overlaps hit its
                // corners, unlike Unity's rounded capsule.
                return BoxToWorld(center, size);
            }
        }
    }

    public class TerrainCollider : Collider
    {
        Terrain Terrain { get { return GetComponent<Terrain>(); } }
        public override Bounds bounds
        {
            get
            {
                var t = Terrain; var o = transform.position; var s = t.terrainData.size;
                return new Bounds(o + new Vector3(s.x / 2, s.y / 2, s.z / 2), new Vector3(s.x, s.y + 0.02f, s.z));
            }
        }
        bool Within(Vector3 p)
        {
            var o = transform.position; var s = Terrain.terrainData.size;
            return p.x >= o.x && p.x <= o.x + s.x && p.z >= o.z && p.z <= o.z + s.z;
        }
        internal override bool Overlaps(Collider other)
        {
            if (other is TerrainCollider) return false;
            var b = other.QueryBounds;
            return Within(b.center) && b.min.y <= Terrain.SampleHeight(b.center);
        }
        internal override bool Raycast(Ray ray, float max, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            var t = Terrain;
            // Marches in 0.25-unit steps and gives up after 4000 units, so farther terrain is
            // missed, unlike Unity's terrain raycast, which has no such cap.
            float step = 0.25f, limit = Mathf.Min(max, 4000f);
            Func<float, float> above = d => { var p = ray.GetPoint(d); return p.y - t.SampleHeight(p); };
            if (Within(ray.origin) && above(0) < 0) return false;
            float prev = 0;
            for (float d = step; d <= limit + step; d += step)
            {
                float dd = Mathf.Min(d, limit);
                var p = ray.GetPoint(dd);
                if (Within(p) && above(dd) <= 0)
                {
                    float lo = prev, hi = dd;
                    for (int i = 0; i < 20; i++) { float mid = (lo + hi) / 2; if (above(mid) > 0) lo = mid; else hi = mid; }
                    var hp = ray.GetPoint(hi);
                    var s = t.terrainData.size; var o = transform.position;
                    hit = new RaycastHit { point = hp, distance = hi, collider = this, normal = t.terrainData.GetInterpolatedNormal((hp.x - o.x) / s.x, (hp.z - o.z) / s.z) };
                    return true;
                }
                prev = dd;
                if (dd >= limit) break;
            }
            return false;
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public float skinWidth = 0.08f;
        public bool isGrounded { get; private set; }
        public override Bounds bounds { get { return BoxToWorld(center, new Vector3(2 * radius, Mathf.Max(height, 2 * radius), 2 * radius)); } }

        // Moves the transform and stops it on the ground below (terrain or a solid collider).
        public CollisionFlags Move(Vector3 motion)
        {
            // Unlike Unity's CharacterController, the whole motion is applied with no sweep, so
            // walls and ceilings never block it; only the downward ray below lifts it back out of
            // the ground.
            transform.position += motion;
            float half = Mathf.Max(height, 2 * radius) / 2 * Mathf.Abs(transform.lossyScale.y);
            Vector3 c = transform.TransformPoint(center);
            isGrounded = false;
            if (Physics.RaycastAll(new Ray(c + Vector3.up * half, Vector3.down), 10000f, ~0, false, this, out var ground))
            {
                float bottom = c.y - half, gap = bottom - ground.point.y;
                if (gap <= skinWidth)
                {
                    if (gap < 0) transform.position += new Vector3(0, -gap, 0);
                    isGrounded = true;
                    return CollisionFlags.Below;
                }
            }
            return CollisionFlags.None;
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
    }

    public class Collision
    {
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (var g in Engine.objects)
                foreach (var c in g.components) if (c is Collider col && col.Live) list.Add(col);
            return list;
        }

        internal static bool RaycastAll(Ray ray, float max, int mask, bool triggers, Collider ignore, out RaycastHit best)
        {
            best = default(RaycastHit);
            bool found = false;
            foreach (var c in LiveColliders())
            {
                if (c == ignore || (mask & (1 << c.gameObject.layer)) == 0 || (!triggers && c.isTrigger)) continue;
                if (c.Raycast(ray, max, out var h) && (!found || h.distance < best.distance)) { best = h; found = true; }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return RaycastAll(new Ray(origin, direction), Mathf.Infinity, DefaultRaycastLayers, true, null, out hitInfo);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, DefaultRaycastLayers, true, null, out hitInfo);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask, true, null, out hitInfo);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return RaycastAll(ray, maxDistance, DefaultRaycastLayers, true, null, out hitInfo);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return RaycastAll(ray, maxDistance, layerMask, true, null, out hitInfo);
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
        {
            // The orientation is ignored and each collider is tested by its axis-aligned pose,
            // unlike Unity, which tests the rotated box against collider shapes.
            var box = new Bounds(center, halfExtents * 2);
            return LiveColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.QueryBounds.Intersects(box)).ToArray();
        }

        // One physics step: sends OnTriggerEnter to the scripts on both objects of each pair that
        // began to overlap, where one of the two is a trigger.
        internal static void Simulate()
        {
            // Needs no Rigidbody on either object and sends no OnTriggerStay or OnTriggerExit,
            // unlike Unity.
            var cols = LiveColliders();
            foreach (var c in cols) c.Sync();
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            var boxes = cols.Select(c => c.pose).ToArray();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (!(a is TerrainCollider || b is TerrainCollider) && !boxes[i].Intersects(boxes[j])) continue;
                    if (!a.Overlaps(b)) continue;
                    var key = (a, b);
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add(key);
                }
            touching = now;
            foreach (var (a, b) in entered)
            {
                if (a.Live && b.Live) Engine.SendToScripts(a.gameObject, "OnTriggerEnter", b);
                if (a.Live && b.Live) Engine.SendToScripts(b.gameObject, "OnTriggerEnter", a);
            }
        }

        internal static void Reset() { touching.Clear(); }
    }

    public class TerrainData
    {
        public Vector3 size = new Vector3(1000, 600, 1000);
        // Height above the terrain's origin at a local (x, z); flat when unset.
        public Func<float, float, float> heightFunc;
        internal float Height(float x, float z) { return heightFunc == null ? 0f : heightFunc(x, z); }
        public Vector3 GetInterpolatedNormal(float x, float y)
        {
            float lx = x * size.x, lz = y * size.z, e = 0.5f;
            float dx = Height(lx + e, lz) - Height(lx - e, lz), dz = Height(lx, lz + e) - Height(lx, lz - e);
            return new Vector3(-dx, 2 * e, -dz).normalized;
        }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData = new TerrainData();
        public float basemapDistance = 1000;
        public float treeDistance = 5000;
        public float treeBillboardDistance = 50;
        public bool drawTreesAndFoliage = true;
        public float SampleHeight(Vector3 worldPosition)
        {
            var o = transform.position;
            return terrainData.Height(worldPosition.x - o.x, worldPosition.z - o.z);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float farClipPlane = 1000;
        public int cullingMask = -1;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (var g in Engine.SceneObjects())
                    if (g.tag == "MainCamera" && g.activeInHierarchy)
                    {
                        var c = g.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
        /// <summary>
        /// Uses the screen's aspect even when targetTexture is set, where Unity uses the texture's
        /// size.
        /// </summary>
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var d = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Mathf.Abs(d.z) < 1e-6f) d.z = 1e-6f;
            float x = d.x / (d.z * TanHalf * Aspect), y = d.y / (d.z * TanHalf);
            return new Vector3((x + 1) * 0.5f * Screen.width, (y + 1) * 0.5f * Screen.height, d.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            // The ray starts at the camera position, unlike Unity, which starts it on the near
            // clip plane.
            float x = pos.x / Screen.width * 2 - 1, y = pos.y / Screen.height * 2 - 1;
            var local = new Vector3(x * TanHalf * Aspect, y * TanHalf, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 ScreenToViewportPoint(Vector3 pos) { return new Vector3(pos.x / Screen.width, pos.y / Screen.height, pos.z); }
    }
}

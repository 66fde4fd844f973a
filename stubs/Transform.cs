// Engine stand-in: a plain replacement for the engine's Transform (hierarchy and world/local space).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each transform's local position, rotation and scale, and derives world values by
    /// walking up the parent chain.
    /// </summary>
    public enum Space { World, Self }

    public sealed class Transform : Component, IEnumerable
    {
        internal Transform parent_t;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local_position;
        Quaternion local_rotation = Quaternion.identity;
        Vector3 local_scale = Vector3.one;

        public Transform parent { get { return parent_t; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t.parent_t != null) t = t.parent_t; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
        public Transform Find(string n)
        {
            // Matches a direct child's whole name only, where Unity also accepts slash-separated
            // paths.
            foreach (var c in children) if (c.name == n) return c;
            return null;
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            if (parent_t != null) parent_t.children.Remove(this);
            parent_t = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                rotation = rot;
                position = pos;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                local_scale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }
        internal void SetParentRaw(Transform p) { parent_t = p; if (p != null) p.children.Add(this); }

        public Vector3 localPosition { get { return local_position; } set { local_position = value; } }
        public Quaternion localRotation { get { return local_rotation; } set { local_rotation = value; } }
        public Vector3 localScale { get { return local_scale; } set { local_scale = value; } }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = local_scale;
                for (var p = parent_t; p != null; p = p.parent_t) s = Vector3.Scale(s, p.local_scale);
                return s;
            }
        }
        public Quaternion rotation
        {
            get { return parent_t == null ? local_rotation : parent_t.rotation * local_rotation; }
            set { local_rotation = parent_t == null ? value : Quaternion.Inverse(parent_t.rotation) * value; }
        }
        public Vector3 position
        {
            get { return parent_t == null ? local_position : parent_t.TransformPoint(local_position); }
            set { local_position = parent_t == null ? value : parent_t.InverseTransformPoint(value); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var t = this;
            Vector3 r = p;
            while (t != null)
            {
                r = t.local_rotation * Vector3.Scale(r, t.local_scale) + t.local_position;
                t = t.parent_t;
            }
            return r;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 r = parent_t == null ? p : parent_t.InverseTransformPoint(p);
            r = Quaternion.Inverse(local_rotation) * (r - local_position);
            return new Vector3(Div(r.x, local_scale.x), Div(r.y, local_scale.y), Div(r.z, local_scale.z));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
        public void Rotate(Vector3 euler, Space relativeTo)
        {
            var q = Quaternion.Euler(euler);
            if (relativeTo == Space.Self) local_rotation = local_rotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, worldUp);
        }
    }
}

// Stand-in for the Unity engine: Transform and RectTransform in 2D (rotation about z is what matters).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The world angle is the sum of the z angles up the parent chain, and TransformPoint and
    /// InverseTransformPoint walk that chain applying scale, z rotation and offset at each level.
    /// The x and y angles are stored but play no part in positions or directions.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        Vector3 euler;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        internal virtual void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localScale = t.localScale;
            euler = t.euler;
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        /// <summary>
        /// Only direct children are matched, by exact name; Unity also accepts a path such as a/b.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            float angle = WorldAngle;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            // Keeping the world position restores position and z angle but not scale, which Unity
            // also adjusts.
            if (worldPositionStays)
            {
                position = world;
                euler.z = angle - (p == null ? 0 : p.WorldAngle);
            }
            World.ActivationChanged(gameObject, wasActive);
        }

        public Vector3 localEulerAngles
        {
            get { return new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)); }
            set { euler = value; }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(euler); }
            set { euler = value.eulerAngles; }
        }

        float WorldAngle { get { return euler.z + (parentTransform == null ? 0 : parentTransform.WorldAngle); } }

        public Vector3 eulerAngles
        {
            get { return new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(WorldAngle)); }
            set { euler = new Vector3(value.x, value.y, value.z - (parentTransform == null ? 0 : parentTransform.WorldAngle)); }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles); }
            set { eulerAngles = value.eulerAngles; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 right { get { float a = WorldAngle * Mathf.Deg2Rad; return new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0); } }
        public Vector3 up { get { float a = WorldAngle * Mathf.Deg2Rad; return new Vector3(-Mathf.Sin(a), Mathf.Cos(a), 0); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + Rotate(Vector3.Scale(p, localScale), euler.z);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = (parentTransform == null ? p : parentTransform.InverseTransformPoint(p)) - localPosition;
            q = Rotate(q, -euler.z);
            return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            float a = degrees * Mathf.Deg2Rad, c = Mathf.Cos(a), s = Mathf.Sin(a);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        static float Wrap(float a)
        {
            a %= 360f;
            return a < 0 ? a + 360f : a;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            sizeDelta = ((RectTransform)t).sizeDelta;
        }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }

        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}

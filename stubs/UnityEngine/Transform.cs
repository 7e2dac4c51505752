// Stand-in for the Unity engine: Transform and RectTransform, kept simply (local values, parents add up by position only).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentField;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void CopyPlacement(Transform t) { localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale; }

        public Transform parent { get { return parentField; } set { SetParent(value, true); } }
        public Transform root { get { return parentField == null ? this : parentField.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            SetParentRaw(p);
            if (worldPositionStays) position = world;
            bool now = gameObject.activeInHierarchy;
            if (!was && now) gameObject.Activate();
            else if (was && !now) gameObject.Deactivate();
        }
        internal void SetParentRaw(Transform p)
        {
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
            gameObject.isAsset = p != null && p.gameObject.isAsset;
            if (gameObject.isAsset) Engine.objects.Remove(gameObject);
            else if (!Engine.objects.Contains(gameObject)) Engine.objects.Add(gameObject);
            foreach (var c in children.ToList()) c.SetParentRaw(this);
        }
        public void DetachChildren() { foreach (var c in children.ToList()) c.SetParent(null); }

        public Vector3 position
        {
            // Adds only the parent's position here, unlike Unity, where the parent's rotation and
            // scale also move the child.
            get { return parentField == null ? localPosition : parentField.position + localPosition; }
            set { localPosition = parentField == null ? value : value - parentField.position; }
        }
        public Quaternion rotation
        {
            get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
            // Written to the local rotation as given, ignoring the parent, unlike Unity.
            set { localRotation = value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Only the local scale in this stub, while Unity multiplies in every parent's scale.
        /// </summary>
        public Vector3 lossyScale { get { return localScale; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public void Translate(Vector3 t) { localPosition += t; }
        public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
        /// <summary>
        /// The space is ignored here, while Unity moves along local axes for Self.
        /// </summary>
        public void Translate(Vector3 t, Space s) { localPosition += t; }
        public void Rotate(Vector3 e) { localRotation = localRotation * Quaternion.Euler(e); }
        public void Rotate(Vector3 e, Space s) { Rotate(e); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
        /// <summary>
        /// Turns in place in this stub, while Unity also moves the position around the point.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle) { localRotation = Quaternion.AngleAxis(angle, axis) * localRotation; }
        public void LookAt(Transform t) { LookAt(t.position); }
        public void LookAt(Vector3 p) { if (p != position) rotation = Quaternion.LookRotation(p - position); }
        /// <summary>
        /// Adds the position only, where Unity also applies rotation and scale; the inverse below
        /// does likewise.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) { return position + p; }
        public Vector3 InverseTransformPoint(Vector3 p) { return p - position; }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                if (part == "") continue;
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentField) if (t == p) return true; return false; }

        public int GetSiblingIndex() { return parentField == null ? 0 : parentField.children.IndexOf(this); }
        public void SetSiblingIndex(int i)
        {
            if (parentField == null) return;
            parentField.children.Remove(this);
            parentField.children.Insert(Mathf.Clamp(i, 0, parentField.children.Count), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax, pivot = new Vector2(0.5f, 0.5f), offsetMin, offsetMax;
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
        public void SetSizeWithCurrentAnchors(Axis axis, float size) { if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size; }
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect; Vector3 p = position;
            corners[0] = p + new Vector3(r.xMin, r.yMin); corners[1] = p + new Vector3(r.xMin, r.yMax);
            corners[2] = p + new Vector3(r.xMax, r.yMax); corners[3] = p + new Vector3(r.xMax, r.yMin);
        }
        public enum Axis { Horizontal, Vertical }
    }
}

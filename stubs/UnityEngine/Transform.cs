// Stand-in for Unity's Transform and RectTransform: a parent/child hierarchy with local position,
// rotation and scale; world values are worked out through the parents.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                if (_parent == null) { localPosition = value; return; }
                Vector3 s = _parent.lossyScale, p = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
                localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 right { get { return rotation * Vector3.right; } }

        /// <summary>
        /// Keeps world position and rotation but not world scale; Unity's SetParent with
        /// worldPositionStays also adjusts localScale.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this);
            _parent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
            if (was != gameObject.activeInHierarchy) World.ActiveChanged(gameObject, !was);
        }

        public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
    }

    /// <summary>
    /// Adds nothing to Transform, unlike Unity's RectTransform with its anchors, pivot and
    /// sizeDelta.
    /// </summary>
    public class RectTransform : Transform
    {
    }
}

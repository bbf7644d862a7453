// Stand-in for the Unity engine's Transform and RectTransform: a hierarchy whose world values
// compose through the parents (each level is position, rotation, scale), with no layout engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void Adopt(Transform old)
        {
            localPosition = old.localPosition; localRotation = old.localRotation; localScale = old.localScale;
            children = old.children;
            foreach (var c in children) c._parent = this;
            _parent = old._parent;
            if (_parent != null) _parent.children[_parent.children.IndexOf(old)] = this;
        }

        /// <summary>Setting the parent keeps the world position and rotation, as Unity does.</summary>
        public Transform parent
        {
            get => _parent;
            set
            {
                if (ReferenceEquals(value, _parent)) return;
                var p = position; var r = rotation;
                bool wasActive = gameObject.activeInHierarchy;
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                // Only position and rotation are restored here; Unity's parent setter also adjusts
                // localScale to keep the world scale.
                position = p; rotation = r;
                if (wasActive != gameObject.activeInHierarchy && !Player.building) Player.Activated(gameObject, !wasActive);
            }
        }

        public Transform root => _parent is null ? this : _parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];

        /// <summary>A path such as "A/B", searched among the children, inactive ones included.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t is null) return null;
            }
            return t;
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            var v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return _parent is null ? v : _parent.TransformPoint(v);
        }

        internal Vector3 InverseTransformPoint(Vector3 w)
        {
            var v = Quaternion.Inverse(localRotation) * ((_parent is null ? w : _parent.InverseTransformPoint(w)) - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent is null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 v) => position += rotation * v;
    }

    /// <summary>
    /// anchoredPosition, offsetMin and offsetMax are plain fields that never move the transform; in
    /// Unity setting them repositions the rect.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }
}

// Stand-in for Unity (UnityEngine): Transform and RectTransform. Positions are world positions;
// moving a transform moves its children with it. Written for this project's scripts; it is not
// the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Vector3 pos;
        private Transform parentField;
        private List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Rotation is a plain value here: changing it neither turns nor moves the children, unlike
        /// Unity, where children follow their parent's rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return pos; }
            set
            {
                Vector3 delta = value - pos;
                pos = value;
                foreach (Transform child in children)
                {
                    child.position += delta;
                }
            }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = parentField == null ? Vector3.one : parentField.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 forward
        {
            get { return rotation * new Vector3(0, 0, 1); }
        }

        public Transform parent
        {
            get { return parentField; }
            // Reparenting here makes lossyScale follow the new parent, while Unity keeps the world
            // scale.
            set
            {
                parentField?.children.Remove(this);
                parentField = value;
                parentField?.children.Add(this);
            }
        }

        public Transform root
        {
            get { return parentField == null ? this : parentField.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Rotate(Vector3 eulers)
        {
            rotation = rotation * Quaternion.Euler(eulers);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            rotation = rotation * Quaternion.AngleAxis(angle, axis);
        }

        internal void SetParentField(Transform value)
        {
            parentField = value;
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }
}

// Stand-in for the Unity engine API: the transform hierarchy. No rotation or scale is carried
// through the hierarchy: the world position is the parent's position plus the local position.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position, scale and rotation of a game object, and its place in the hierarchy.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// Rotation is not carried through the hierarchy, so it is the local rotation.
        /// </summary>
        public Quaternion rotation
        {
            get => localRotation;
            set => localRotation = value;
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        /// <summary>
        /// Keeps the world position.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }
}

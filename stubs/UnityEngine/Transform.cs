// Part of the Unity stand-in: position, scale and the parent/child hierarchy of a GameObject.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Here world position is the parent's world position plus the local one, ignoring the parent's
    /// rotation and scale, which Unity applies. Rotate adds each angle to the stored Euler angles,
    /// wrapped into 0 to 360, where Unity composes a quaternion rotation.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPos;
        private Vector3 localScl = new Vector3(1f, 1f, 1f);
        private Vector3 localEuler;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.position + localPos; }
            set { localPos = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localEuler; }
            set { localEuler = value; }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localEuler = new Vector3(Wrap(localEuler.x + xAngle), Wrap(localEuler.y + yAngle), Wrap(localEuler.z + zAngle));
        }

        private static float Wrap(float angle)
        {
            return Mathf.Repeat(angle, 360f);
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Engine.SetParent(this, parent, worldPositionStays);
        }

        public Transform GetChild(int index)
        {
            return Placeholders.ChildAt(this, index);
        }

        public Transform Find(string n)
        {
            return Placeholders.FindChild(this, n);
        }

        public void SetAsFirstSibling()
        {
            List<Transform> siblings = parentTransform != null ? parentTransform.children : null;
            if (siblings != null)
            {
                siblings.Remove(this);
                siblings.Insert(0, this);
            }
            else
            {
                Engine.MoveRootFirst(owner);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}

// Part of the Unity stand-in: a node of the scene graph holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool isPlaceholder;
        private readonly Transform ownTransform;

        /// <summary>
        /// Unity names a GameObject made this way "New Game Object"; this stub uses "GameObject".
        /// </summary>
        public GameObject() : this("GameObject")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject here gets a RectTransform, while Unity's new GameObject has a plain
            // Transform.
            ownTransform = new RectTransform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            Engine.AddRoot(this);
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform t = ownTransform;
                while (t != null)
                {
                    if (!t.owner.activeFlag) return false;
                    t = t.parentTransform;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            Engine.SetActive(this, value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Engine.AddComponent(this, typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            // On a placeholder object, a missing component is added and returned, while Unity's
            // GetComponent returns null.
            if (isPlaceholder && !destroyed && Engine.CanAdd(type))
            {
                return Engine.AddComponent(this, type);
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed) result.Add((T)(object)c);
            }
            return result.ToArray();
        }

        public static GameObject Find(string name)
        {
            return Engine.FindGameObject(name);
        }
    }
}

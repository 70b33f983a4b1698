// Part of the Unity stand-in: Instantiate, a deep copy of a GameObject tree with its components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        private sealed class IdentityComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }

        internal static Object Clone(Object original, Transform parent)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceComponent != null) sourceGo = sourceComponent.owner;
            if (sourceGo == null)
            {
                // An asset that is neither a GameObject nor a component comes back as a new blank
                // instance with only its name copied, whereas Unity's Instantiate copies the
                // asset's serialized data.
                Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
                asset.name = original.name + "(Clone)";
                return asset;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(new IdentityComparer());
            List<Component[]> pairs = new List<Component[]>();
            GameObject copy = CopyTree(sourceGo, null, map, pairs);
            copy.name = sourceGo.name + "(Clone)";
            foreach (Component[] pair in pairs) CopyFields(pair[0], pair[1], map);
            if (parent != null)
            {
                Engine.SetParent(copy.transform, parent, false);
            }
            if (copy.activeInHierarchy) ActivateTree(copy);
            return sourceComponent != null ? (Object)map[sourceComponent] : copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component[]> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.isPlaceholder = source.isPlaceholder;
            copy.activeFlag = source.activeFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) Engine.SetParent(copy.transform, parent, false);
            CopyTransform(source.transform, copy.transform);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = Engine.CreateComponent(copy, c.GetType());
                map[c] = cc;
                pairs.Add(new[] { c, cc });
            }
            foreach (Transform child in source.transform.children)
            {
                if (!child.destroyed) CopyTree(child.owner, copy.transform, map, pairs);
            }
            return copy;
        }

        private static void CopyTransform(Transform from, Transform to)
        {
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localEulerAngles = from.localEulerAngles;
            RectTransform rf = from as RectTransform;
            RectTransform rt = to as RectTransform;
            if (rf != null && rt != null)
            {
                rt.sizeDelta = rf.sizeDelta;
                rt.offsetMin = rf.offsetMin;
                rt.offsetMax = rf.offsetMax;
            }
        }

        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            Behaviour bf = from as Behaviour;
            if (bf != null) ((Behaviour)to).isEnabled = bf.isEnabled;
            foreach (FieldInfo f in Placeholders.SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            // An event field gets a new empty event, so no listeners carry over to the clone,
            // while Unity's Instantiate copies the persistent listeners set on the original.
            if (value is UnityEventBase) return Activator.CreateInstance(value.GetType(), true);
            Array arr = value as Array;
            if (arr != null && arr.Rank == 1)
            {
                Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
                return copy;
            }
            Type t = value.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            // Any other reference value, such as an instance of a serializable class, stays shared
            // between the original and the clone, whereas Unity gives the clone its own copy.
            return value;
        }

        private static void ActivateTree(GameObject go)
        {
            // The copy is built without messages; it now gets Awake/OnEnable as a loaded object would.
            bool wasActive = go.activeFlag;
            go.activeFlag = false;
            Engine.SetActive(go, wasActive);
        }
    }
}

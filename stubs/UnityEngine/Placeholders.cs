// Part of the Unity stand-in: the scene loader with no scenes (blank placeholders for unset serialized fields and failed lookups).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        // One length for every placeholder array: the code indexes such arrays up to 99 (seats 00-99).
        internal const int ArrayLength = 100;
        // A component type may appear this often in the chain of placeholders being filled.
        private const int MaxSameType = 2;
        private const int MaxDepth = 6;
        private static readonly List<Type> filling = new List<Type>();
        // Arrays that a scene gives another length or named elements, by "Type.field".
        internal static readonly Dictionary<string, string[]> arrays = new Dictionary<string, string[]>();
        // Children that a scene gives a field's object, by "Type.field": their component and names.
        internal static readonly Dictionary<string, KeyValuePair<Type, string[]>> children = new Dictionary<string, KeyValuePair<Type, string[]>>();
        // The component that a scene's array elements carry besides the element type, by "Type.field".
        internal static readonly Dictionary<string, Type> arrayComponents = new Dictionary<string, Type>();
        // The child of the component's object under which a field's placeholder sits, by "Type.field".
        internal static readonly Dictionary<string, string> parents = new Dictionary<string, string>();
        // Names that a scene gives a field's object instead of the field's name, by "Type.field".
        internal static readonly Dictionary<string, string> objectNames = new Dictionary<string, string>();
        // Values that a scene gives serialized fields of plain types, by "Type.field".
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        // Prefabs that a scene gives a field, by "Type.field": their component and child names.
        internal static readonly Dictionary<string, KeyValuePair<Type, string[]>> prefabs = new Dictionary<string, KeyValuePair<Type, string[]>>();

        internal static GameObject Make(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.isPlaceholder = true;
            if (parent != null) Engine.SetParent(go.transform, parent, false);
            return go;
        }

        internal static GameObject MakeRoot(string name)
        {
            return Make(name, null);
        }

        internal static Transform ChildAt(Transform t, int index)
        {
            // Unity throws "Transform child out of bounds" for an index at or past the child
            // count. This instead adds placeholder children named GameObject until that index
            // exists, so only a negative index throws.
            if (index < 0) throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
            while (t.children.Count <= index) Make("GameObject", t);
            return t.children[index];
        }

        internal static Transform FindChild(Transform t, string path)
        {
            Transform cur = t;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in cur.children)
                {
                    if (!child.destroyed && child.owner.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                cur = next ?? Make(part, cur).transform;
            }
            return cur;
        }

        internal static GameObject MakePath(string[] parts)
        {
            GameObject cur = null;
            foreach (GameObject go in Engine.ActiveObjects())
            {
                if (go.name == parts[0])
                {
                    cur = go;
                    break;
                }
            }
            if (cur == null) cur = MakeRoot(parts[0]);
            for (int i = 1; i < parts.Length; i++)
            {
                GameObject next = null;
                foreach (Transform child in cur.transform.children)
                {
                    if (!child.destroyed && child.owner.activeFlag && child.owner.name == parts[i])
                    {
                        next = child.owner;
                        break;
                    }
                }
                cur = next ?? Make(parts[i], cur.transform);
            }
            return cur;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
            if (f.IsPublic) return !f.IsNotSerialized;
            return f.IsDefined(typeof(SerializeField), false);
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) yield return f;
                }
            }
        }

        /// <summary>
        /// Unity leaves a serialized object reference that the scene does not set as null. Here
        /// each such unset field gets a new placeholder (object, component or asset), and each
        /// unset object array gets 100 of them unless the scene names its elements. A value given
        /// by SetValue is written over whatever the field already holds.
        /// </summary>
        internal static void Fill(Component c)
        {
            Type type = c.GetType();
            if (type.Assembly == typeof(Object).Assembly) return;
            if (filling.Count >= MaxDepth || filling.FindAll(t => t == type).Count >= MaxSameType) return;
            filling.Add(type);
            try
            {
                foreach (FieldInfo f in SerializedFields(type))
                {
                    object given;
                    if (values.TryGetValue(f.DeclaringType.FullName + "." + f.Name, out given))
                    {
                        f.SetValue(c, given);
                        continue;
                    }
                    if (f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (typeof(Object).IsAssignableFrom(ft))
                    {
                        string parentName;
                        parents.TryGetValue(f.DeclaringType.FullName + "." + f.Name, out parentName);
                        string objectName;
                        objectNames.TryGetValue(f.DeclaringType.FullName + "." + f.Name, out objectName);
                        f.SetValue(c, MakeValue(ft, objectName ?? f.Name, parentName != null ? FindChild(c.transform, parentName) : c.transform));
                        AddChildren(f, f.GetValue(c));
                        AddPrefabParts(f, f.GetValue(c));
                    }
                    else if (ft.IsArray && ft.GetArrayRank() == 1 && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                    {
                        Type et = ft.GetElementType();
                        string[] names;
                        arrays.TryGetValue(f.DeclaringType.FullName + "." + f.Name, out names);
                        int length = names != null ? names.Length : ArrayLength;
                        Array arr = Array.CreateInstance(et, length);
                        for (int i = 0; i < length; i++)
                        {
                            arr.SetValue(MakeValue(et, names != null && names[i] != null ? names[i] : f.Name + i, c.transform), i);
                            Type extra;
                            if (arrayComponents.TryGetValue(f.DeclaringType.FullName + "." + f.Name, out extra) && arr.GetValue(i) is Component)
                            {
                                Engine.AddComponent(((Component)arr.GetValue(i)).gameObject, extra);
                            }
                        }
                        f.SetValue(c, arr);
                    }
                }
            }
            finally
            {
                filling.RemoveAt(filling.Count - 1);
            }
        }

        // Children made as code makes objects (exact), each with a Button and then its component.
        private static void AddChildren(FieldInfo f, object value)
        {
            KeyValuePair<Type, string[]> set;
            if (!children.TryGetValue(f.DeclaringType.FullName + "." + f.Name, out set)) return;
            Transform parent = value is GameObject ? ((GameObject)value).transform : value is Component ? ((Component)value).transform : null;
            if (parent == null) return;
            foreach (string childName in set.Value)
            {
                GameObject child = new GameObject(childName);
                Engine.SetParent(child.transform, parent, false);
                Engine.AddComponent(child, typeof(UI.Button));
                Engine.AddComponent(child, set.Key);
            }
        }

        // A prefab's parts: its named children (placeholders, in this order), then its component.
        private static void AddPrefabParts(FieldInfo f, object value)
        {
            KeyValuePair<Type, string[]> set;
            GameObject go = value as GameObject;
            if (go == null || !prefabs.TryGetValue(f.DeclaringType.FullName + "." + f.Name, out set)) return;
            foreach (string childName in set.Value) Make(childName, go.transform);
            Engine.AddComponent(go, set.Key);
        }

        private static Object MakeValue(Type ft, string name, Transform parent)
        {
            if (ft == typeof(Sprite) || ft == typeof(Texture2D) || ft == typeof(Texture) || ft == typeof(AudioClip))
            {
                Object asset = (Object)Activator.CreateInstance(ft, true);
                asset.name = name;
                return asset;
            }
            if (ft == typeof(GameObject)) return Make(name, parent);
            if (!typeof(Component).IsAssignableFrom(ft)) return null;
            GameObject go = Make(name, parent);
            if (typeof(Transform).IsAssignableFrom(ft)) return go.transform;
            if (!Engine.CanAdd(ft)) return null;
            return Engine.AddComponent(go, ft);
        }
    }
}

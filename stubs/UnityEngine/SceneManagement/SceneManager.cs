// Part of the Unity stand-in: scenes registered by the start; loading one makes a root carrying its game component.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Type> registered = new Dictionary<string, Type>();
        private static readonly Dictionary<string, List<GameObject>> loaded = new Dictionary<string, List<GameObject>>();

        // What a scene would give a serialized array of a component type: its element names
        // (and so its length), or only its length.
        public static void SetArray(Type owner, string field, params string[] names)
        {
            Placeholders.arrays[owner.FullName + "." + field] = names;
        }

        // Named elements that each carry `component` as well (seat buttons listed in an array).
        public static void SetArray(Type owner, string field, Type component, params string[] names)
        {
            SetArray(owner, field, names);
            Placeholders.arrayComponents[owner.FullName + "." + field] = component;
        }

        public static void SetArray(Type owner, string field, int length)
        {
            SetArray(owner, field, new string[length]);
        }

        // What a scene would hold under a component's Transform or GameObject field: children with
        // these names, each a Button carrying `component` (seat buttons laid out in the scene).
        public static void SetChildren(Type owner, string field, Type component, params string[] names)
        {
            Placeholders.children[owner.FullName + "." + field] = new KeyValuePair<Type, string[]>(component, names);
        }

        // A field's object that the scene keeps inside a panel: its placeholder is made under the
        // child `parentName` of the component's object.
        public static void SetParent(Type owner, string field, string parentName)
        {
            Placeholders.parents[owner.FullName + "." + field] = parentName;
        }

        // A prefab that a scene gives a GameObject field (a seat's prefab): a placeholder with these
        // children, in this order, that carries `component`.
        public static void SetPrefab(Type owner, string field, Type component, params string[] childNames)
        {
            Placeholders.prefabs[owner.FullName + "." + field] = new KeyValuePair<Type, string[]>(component, childNames);
        }

        // The name a scene gives a field's object, where code finds it by that name.
        public static void SetName(Type owner, string field, string name)
        {
            Placeholders.objectNames[owner.FullName + "." + field] = name;
        }

        // A value that a scene gives a serialized field of a plain type (a table of colours).
        public static void SetValue(Type owner, string field, object value)
        {
            Placeholders.values[owner.FullName + "." + field] = value;
        }

        public static void RegisterScene(string sceneName, Type gameComponent)
        {
            registered[sceneName] = gameComponent;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Type component;
            if (!registered.TryGetValue(sceneName, out component))
            {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            List<GameObject> roots;
            if (!loaded.TryGetValue(sceneName, out roots))
            {
                roots = new List<GameObject>();
                loaded[sceneName] = roots;
            }
            GameObject root = new GameObject(sceneName);
            roots.Add(root);
            if (component != null) root.AddComponent(component);
            return new AsyncOperation();
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(name);
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (scene.name == null || !loaded.ContainsKey(scene.name)) return null;
            foreach (GameObject root in RootsOf(scene.name)) Object.Destroy(root);
            loaded.Remove(scene.name);
            return new AsyncOperation();
        }

        internal static bool IsLoaded(string sceneName)
        {
            return loaded.ContainsKey(sceneName);
        }

        internal static GameObject[] RootsOf(string sceneName)
        {
            // The scene's roots are the objects it made that are still alive and still at the root.
            List<GameObject> result = new List<GameObject>();
            List<GameObject> roots;
            if (sceneName != null && loaded.TryGetValue(sceneName, out roots))
            {
                foreach (GameObject root in roots)
                {
                    if (root && root.transform.parent == null) result.Add(root);
                }
            }
            return result.ToArray();
        }

        internal static void Clear()
        {
            registered.Clear();
            loaded.Clear();
        }
    }
}

// Part of the Unity stand-in: the scene registry and the lifecycle messages (Awake, OnEnable, Start, Update, ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static void AddRoot(GameObject go)
        {
            roots.Add(go);
        }

        internal static void MoveRootFirst(GameObject go)
        {
            if (roots.Remove(go)) roots.Insert(0, go);
        }

        // ---- components and lifecycle ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null) throw new ArgumentNullException("componentType");
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            if (!CanAdd(type))
            {
                throw new ArgumentException("AddComponent: '" + type.Name + "' is not a concrete Component type");
            }
            Component c = CreateComponent(go, type);
            Placeholders.Fill(c);
            if (go.activeInHierarchy) Activate(c);
            return c;
        }

        internal static bool CanAdd(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) behaviours.Add(mb);
            return c;
        }

        private static void Activate(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
                if (mb.destroyed || !mb.owner.activeInHierarchy) return;
            }
            if (mb.isEnabled) Send(mb, "OnEnable");
        }

        private static void Deactivate(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed || !mb.awoken) return;
            if (mb.isEnabled) Send(mb, "OnDisable");
            Scheduler.StopAllCoroutines(mb);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeFlag == value) return;
            bool before = go.activeInHierarchy;
            go.activeFlag = value;
            bool after = go.activeInHierarchy;
            if (before != after) Propagate(go, after);
        }

        private static void Propagate(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.activeInHierarchy != nowActive) return;
                if (nowActive) Activate(c);
                else Deactivate(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.owner.activeFlag && !child.destroyed) Propagate(child.owner, nowActive);
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.isEnabled == value) return;
            b.isEnabled = value;
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.destroyed || b.owner == null || !b.owner.activeInHierarchy) return;
            if (value)
            {
                Activate(mb);
            }
            else if (mb.awoken)
            {
                Send(mb, "OnDisable");
            }
        }

        internal static void SetParent(Transform t, Transform parent, bool worldPositionStays)
        {
            if (!Object.IsAlive(parent)) parent = null;
            if (ReferenceEquals(parent, t.parentTransform)) return;
            for (Transform p = parent; p != null; p = p.parentTransform)
            {
                if (ReferenceEquals(p, t)) throw new InvalidOperationException("SetParent would make a transform its own ancestor");
            }
            bool before = t.owner.activeInHierarchy;
            Vector3 world = t.position;
            if (t.parentTransform != null) t.parentTransform.children.Remove(t);
            else roots.Remove(t.owner);
            t.parentTransform = parent;
            if (parent != null) parent.children.Add(t);
            else roots.Add(t.owner);
            if (worldPositionStays) t.position = world;
            bool after = t.owner.activeInHierarchy;
            if (before != after) Propagate(t.owner, after);
        }

        // ---- messages found by reflection ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> cache;
            lock (messages)
            {
                if (!messages.TryGetValue(type, out cache))
                {
                    cache = new Dictionary<string, MethodInfo>();
                    messages[type] = cache;
                }
                MethodInfo found;
                if (cache.TryGetValue(name, out found)) return found;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                    if (found != null) break;
                }
                cache[name] = found;
                return found;
            }
        }

        internal static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m != null) Call(mb, m);
        }

        internal static object Call(object target, MethodInfo m, params object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            return null;
        }

        // ---- the frame ----

        internal static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started || mb.destroyed || !mb.isEnabled || !mb.owner.activeInHierarchy) continue;
                mb.started = true;
                MethodInfo m = FindMethod(mb.GetType(), "Start");
                if (m == null) continue;
                object result = Call(mb, m);
                IEnumerator routine = result as IEnumerator;
                if (routine != null && !mb.destroyed) mb.StartCoroutine(routine);
            }
        }

        internal static void RunUpdates()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started || mb.destroyed || !mb.isEnabled) continue;
                MethodInfo m = FindMethod(mb.GetType(), "Update");
                if (m == null || !mb.owner.activeInHierarchy) continue;
                Call(mb, m);
            }
        }

        internal static void SendToAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.awoken) Send(mb, message);
            }
        }

        // ---- destruction ----

        internal static void Destroy(Object obj)
        {
            if (!Object.IsAlive(obj) || obj.destroyPending) return;
            obj.destroyPending = true;
            pendingDestroy.Add(obj);
        }

        internal static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject go = obj as GameObject;
            Transform tr = obj as Transform;
            Component c = obj as Component;
            // Destroying a Transform here destroys its whole GameObject, while Unity refuses to
            // destroy a Transform component and logs an error.
            if (tr != null)
            {
                go = tr.owner;
            }
            if (go != null)
            {
                bool wasActive = go.activeInHierarchy;
                Transform parent = go.transform.parentTransform;
                DestroyTree(go, wasActive);
                if (parent != null) parent.children.Remove(go.transform);
                else roots.Remove(go);
            }
            else if (c != null)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) EndBehaviour(mb, c.owner != null && c.owner.activeInHierarchy);
                if (c.owner != null) c.owner.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void EndBehaviour(MonoBehaviour mb, bool active)
        {
            if (mb.awoken)
            {
                if (active && mb.isEnabled) Send(mb, "OnDisable");
                Send(mb, "OnDestroy");
            }
            Scheduler.StopAllCoroutines(mb);
            Scheduler.CancelInvoke(mb, null);
            behaviours.Remove(mb);
            mb.destroyed = true;
        }

        private static void DestroyTree(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed) EndBehaviour(mb, active);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (!child.owner.destroyed) DestroyTree(child.owner, active && child.owner.activeFlag);
            }
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
        }

        internal static void DestroyAllNow()
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            ProcessDestroys();
            roots.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
        }

        // ---- lookups ----

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (GameObject root in roots.ToArray())
            {
                foreach (GameObject go in ActiveTree(root)) yield return go;
            }
        }

        private static IEnumerable<GameObject> ActiveTree(GameObject go)
        {
            if (go.destroyed || !go.activeFlag) yield break;
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (GameObject g in ActiveTree(child.owner)) yield return g;
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in ActiveObjects())
            {
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            IEnumerable<GameObject> firsts = rooted ? ActiveRoots() : ActiveObjects();
            foreach (GameObject first in firsts)
            {
                if (first.name != parts[0]) continue;
                GameObject found = FollowActive(first, parts, 1);
                if (found != null) return found;
            }
            // No active object matches the path, so a placeholder is built from the path's parts
            // and returned; Unity's GameObject.Find returns null in that case.
            return Placeholders.MakePath(parts);
        }

        private static IEnumerable<GameObject> ActiveRoots()
        {
            foreach (GameObject go in roots.ToArray())
            {
                if (!go.destroyed && go.activeFlag) yield return go;
            }
        }

        private static GameObject FollowActive(GameObject go, string[] parts, int index)
        {
            if (index == parts.Length) return go;
            foreach (Transform child in go.transform.children)
            {
                GameObject c = child.owner;
                if (c.destroyed || !c.activeFlag || c.name != parts[index]) continue;
                GameObject found = FollowActive(c, parts, index + 1);
                if (found != null) return found;
            }
            return null;
        }
    }
}

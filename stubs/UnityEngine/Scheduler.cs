// Part of the Unity stand-in: coroutines and Invoke/InvokeRepeating, run once per frame by the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scheduler
    {
        private sealed class PendingInvoke
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due;
            internal float repeat;
            internal bool cancelled;
        }

        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly Dictionary<Coroutine, int> lastStep = new Dictionary<Coroutine, int>();
        internal static int frameCount;

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.owner.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return;
            foreach (Coroutine co in coroutines)
            {
                if (ReferenceEquals(co.owner, owner) && ReferenceEquals(co.routine, routine)) co.finished = true;
            }
            coroutines.RemoveAll(c => c.finished);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
            {
                if (ReferenceEquals(co.owner, owner)) co.finished = true;
            }
            coroutines.RemoveAll(c => c.finished);
        }

        private static void Step(Coroutine co)
        {
            lastStep[co] = frameCount;
            co.resumeTime = -1f;
            co.waitingOn = null;
            while (!co.finished)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                    co.finished = true;
                    break;
                }
                if (co.finished) break;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.finished = true;
                    continue;
                }
                object current = top.Current;
                WaitForSeconds seconds = current as WaitForSeconds;
                Coroutine nested = current as Coroutine;
                IEnumerator inner = current as IEnumerator;
                if (seconds != null)
                {
                    co.resumeTime = Time.currentTime + seconds.seconds;
                    return;
                }
                if (nested != null)
                {
                    if (!nested.finished) co.waitingOn = nested;
                    return;
                }
                if (inner != null)
                {
                    co.stack.Push(inner);
                    continue;
                }
                return;
            }
            lastStep.Remove(co);
        }

        private static bool Ready(Coroutine co)
        {
            int last;
            if (lastStep.TryGetValue(co, out last) && last == frameCount) return false;
            Coroutine nested = co.waitingOn as Coroutine;
            if (nested != null) return nested.finished;
            if (co.resumeTime >= 0f) return Time.currentTime >= co.resumeTime;
            return true;
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished) continue;
                if (!Object.IsAlive(co.owner))
                {
                    co.finished = true;
                    continue;
                }
                if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.finished);
            if (lastStep.Count > coroutines.Count) lastStep.Clear();
        }

        // ---- Invoke ----

        internal static void Invoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            PendingInvoke p = new PendingInvoke();
            p.owner = owner;
            p.method = methodName;
            p.due = Time.currentTime + time;
            p.repeat = repeatRate;
            invokes.Add(p);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            foreach (PendingInvoke p in invokes)
            {
                if (ReferenceEquals(p.owner, owner) && (methodName == null || p.method == methodName)) p.cancelled = true;
            }
            invokes.RemoveAll(p => p.cancelled);
        }

        internal static void RunInvokes()
        {
            foreach (PendingInvoke p in invokes.ToArray())
            {
                if (p.cancelled) continue;
                if (!Object.IsAlive(p.owner))
                {
                    p.cancelled = true;
                    continue;
                }
                if (Time.currentTime < p.due) continue;
                if (p.repeat >= 0f) p.due += Math.Max(p.repeat, 0.0001f);
                else p.cancelled = true;
                MethodInfo m = Engine.FindMethod(p.owner.GetType(), p.method);
                if (m == null)
                {
                    Debug.Log("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.method + " couldn't be called.");
                    continue;
                }
                Engine.Call(p.owner, m);
            }
            invokes.RemoveAll(p => p.cancelled);
        }

        internal static void Clear()
        {
            foreach (Coroutine co in coroutines) co.finished = true;
            coroutines.Clear();
            invokes.Clear();
            lastStep.Clear();
            frameCount = 0;
        }
    }
}

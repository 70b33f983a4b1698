// Part of the Unity stand-in: base of the UI events; holds the runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        internal void InvokeAll(object[] args)
        {
            foreach (Delegate d in listeners.ToArray())
            {
                try
                {
                    d.DynamicInvoke(args);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    Debug.Log(e.InnerException ?? e);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
            }
        }
    }
}

// Stand-in for the Unity engine: UnityEngine.Events.UnityEventBase, only the members the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> _calls = new List<Delegate>();

        private protected void AddCall(Delegate call) => _calls.Add(call);

        /// <summary>Removes every listener equal to the call (same target and method), as Unity does.</summary>
        private protected void RemoveCall(Delegate call) => _calls.RemoveAll(c => c.Equals(call));

        /// <summary>The listeners at the start of an Invoke, in the order they were added.</summary>
        private protected Delegate[] Snapshot() => _calls.ToArray();

        public void RemoveAllListeners() => _calls.Clear();
    }
}

// Stand-in for the Unity engine: UnityEngine.CustomYieldInstruction, only the members the game calls.
using System.Collections;

namespace UnityEngine
{
    // As in Unity, a yielded instruction is run as a nested IEnumerator that waits while keepWaiting.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
}

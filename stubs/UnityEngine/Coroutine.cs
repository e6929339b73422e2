// Stand-in for the Unity engine: UnityEngine.Coroutine, only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _done;
        object _wait;
        double _waited;
        int _frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        // Once a frame, after Update: resumes when what it yielded (in an earlier frame) is over.
        internal void Tick()
        {
            if (_done || _frame == Time.frameCount) return;
            switch (_wait)
            {
                case WaitForSeconds w: if ((_waited += Time.deltaTime) < w._seconds) return; break;
                case Coroutine c: if (!c._done) return; break;
                case AsyncOperation op: if (!op.isDone) return; break;
            }
            Advance();
        }

        // Runs to the next yield; a yielded IEnumerator runs at once as a child, its parent resumes when it ends.
        internal void Advance()
        {
            while (!_done)
            {
                var e = _stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogError(ex);
                    _done = true;
                    return;
                }
                if (_done) return;
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0) Finish();
                    continue;
                }
                if (e.Current is IEnumerator child)
                {
                    _stack.Push(child);
                    continue;
                }
                _wait = e.Current;
                _waited = 0;
                _frame = Time.frameCount;
                return;
            }
        }

        // As in Unity, coroutines waiting on this one resume at once when it ends.
        void Finish()
        {
            _done = true;
            foreach (var w in Engine._routines.ToArray())
                if (w._wait == this && !w._done)
                {
                    w._wait = null;
                    w.Advance();
                }
        }
    }
}

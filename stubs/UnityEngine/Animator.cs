// Stand-in for the Unity engine: UnityEngine.Animator, only the members the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal sealed class State
        {
            internal string Name;
            internal int Hash, Tag;
            internal float Length;
            internal StateMachineBehaviour[] Behaviours;
            internal readonly List<(float Time, string Function)> Events = new List<(float, string)>();
        }

        // An asset like Unity's controller: clones of an Animator share it.
        internal sealed class Controller : Object
        {
            internal readonly List<State> States = new List<State>();
            internal readonly List<AnimatorControllerParameter> Parameters = new List<AnimatorControllerParameter>();
        }

        static readonly State _none = new State { Name = "", Hash = StringToHash(""), Tag = StringToHash(""), Length = 1, Behaviours = new StateMachineBehaviour[0] };
        [SerializeField] internal Controller _controller = new Controller();
        readonly Dictionary<int, object> _values = new Dictionary<int, object>();
        State _state;
        float _time;
        bool _entered;

        /// <summary>Stand-in only: adds a state; the first one added is the default state.</summary>
        public void AddState(string name, float length = 1f, string tag = null, params StateMachineBehaviour[] behaviours)
        {
            behaviours ??= new StateMachineBehaviour[0];
            // Unity wakes a state's behaviours when it sets up the controller.
            foreach (var b in behaviours)
                if (!b._awoken && (b._awoken = true)) Engine.Send(b, "Awake");
            _controller.States.Add(new State { Name = name, Hash = StringToHash(name), Tag = StringToHash(tag ?? ""), Length = length, Behaviours = behaviours });
        }

        /// <summary>
        /// Stand-in only: an animation event; each time the state's clip passes normalizedTime (on every loop too), the
        /// method of that name runs on every MonoBehaviour of this object, as Unity's animation events do.
        /// </summary>
        public void AddEvent(string stateName, float normalizedTime, string functionName) =>
            _controller.States.Find(s => s.Name == stateName).Events.Add((normalizedTime, functionName));

        /// <summary>Stand-in only: declares a parameter, listed by parameters.</summary>
        public void AddParameter(string name) => _controller.Parameters.Add(new AnimatorControllerParameter { name = name });

        public AnimatorControllerParameter[] parameters => _controller.Parameters.ToArray();

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        /// <summary>
        /// Parameters are only stored here, under any name, and nothing reads them to change state;
        /// Unity drives transitions from them and warns when a name is not a declared parameter.
        /// </summary>
        public void SetBool(string name, bool value) => _values[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => _values[id] = value;
        public void SetFloat(string name, float value) => _values[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => _values[id] = value;
        public void SetInteger(string name, int value) => _values[StringToHash(name)] = value;
        public void SetTrigger(string name) => _values[StringToHash(name)] = true;
        public void SetTrigger(int id) => _values[id] = true;
        public void ResetTrigger(int id) => _values[id] = false;
        /// <summary>Also tells whether a trigger is set.</summary>
        public bool GetBool(string name) => _values.TryGetValue(StringToHash(name), out var v) && v is true;
        public float GetFloat(string name) => _values.TryGetValue(StringToHash(name), out var v) && v is float f ? f : 0f;
        public int GetInteger(string name) => _values.TryGetValue(StringToHash(name), out var v) && v is int i ? i : 0;

        public void Play(string stateName) => Play(StringToHash(stateName), stateName);
        public void Play(int stateNameHash) => Play(stateNameHash, stateNameHash.ToString());

        void Play(int hash, string label)
        {
            var s = _controller.States.Find(x => x.Hash == hash);
            // An unknown state starts a one-second placeholder here; Unity instead logs a warning
            // and stays in its current state.
            if (s == null)
            {
                Debug.LogWarning($"Animator on '{name}' has no state {label}; a one-second clip plays.");
                s = new State { Name = label, Hash = hash, Tag = _none.Tag, Length = 1, Behaviours = _none.Behaviours };
            }
            // Exit and enter callbacks and the reset clock take effect at once here; in Unity,
            // Play switches at the animator's next update, so state info read right after still
            // shows the old state.
            if (_entered) Call(_state, 2);
            _state = s;
            _time = 0;
            _entered = true;
            Call(s, 0);
        }

        /// <summary>
        /// layerIndex is ignored, as every state sits in one layer here.
        /// </summary>
        public bool HasState(int layerIndex, int stateID) => _controller.States.Exists(s => s.Hash == stateID);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => Info(Current);

        State Current => _state ?? (_controller.States.Count > 0 ? _controller.States[0] : _none);

        AnimatorStateInfo Info(State s) => new AnimatorStateInfo(s.Hash, s.Tag, _time / s.Length);

        // Once a frame while enabled and active: the state's clock runs on scaled time.
        internal void Tick()
        {
            if (!_entered)
            {
                _entered = true;
                _state = Current;
                Call(_state, 0);
            }
            var state = _state;
            float before = _time / state.Length;
            _time += Time.deltaTime;
            Call(state, 1);
            foreach (var (time, function) in state.Events.ToArray())
                if (_state == state && Mathf.FloorToInt(_time / state.Length - time) > Mathf.FloorToInt(before - time))
                    foreach (var c in gameObject.GetComponents<MonoBehaviour>())
                        Engine.Send(c, function);
        }

        void Call(State s, int kind)
        {
            foreach (var b in s.Behaviours)
            {
                try
                {
                    if (kind == 0) b.OnStateEnter(this, Info(s), 0);
                    else if (kind == 1) b.OnStateUpdate(this, Info(s), 0);
                    else b.OnStateExit(this, Info(s), 0);
                }
                catch (Exception e) { Debug.LogError(e); }
            }
        }
    }
}

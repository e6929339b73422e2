// Stand-in for the Unity engine: UnityEngine.SceneManagement.SceneManager, only the members the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> _loads = new List<AsyncOperation>();
        static string _active = "", _next;

        /// <summary>Stand-in only: the action that builds the scene's objects in code.</summary>
        public static void RegisterScene(string name, Action build) => _builders[name] = build;

        public static Scene GetActiveScene() => new Scene(_active);

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => _next = sceneName;

        /// <summary>progress rises by 0.3 a frame up to 0.9; then, if allowSceneActivation, the scene loads at the end of that frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation(sceneName);
            _loads.Add(op);
            return op;
        }

        internal static void EndFrame()
        {
            foreach (var op in _loads.ToArray())
            {
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.progress < 0.9f || !op.allowSceneActivation) continue;
                _loads.Remove(op);
                Load(op._scene);
                op.progress = 1f;
                op.isDone = true;
            }
            if (_next == null) return;
            var name = _next;
            _next = null;
            Load(name);
        }

        static void Load(string name)
        {
            foreach (var g in Engine._all.ToArray())
                if (Engine.Live(g) && g._tr._parent is null && !g._keep) Engine.Kill(g);
            Engine.Flush();
            _active = name;
            Time._level = 0;
            if (_builders.TryGetValue(name, out var build)) build();
            else Debug.Log($"Scene '{name}' is not registered: an empty scene is loaded.");
        }

        internal static void Reset()
        {
            _builders.Clear();
            _loads.Clear();
            _active = "";
            _next = null;
        }
    }
}

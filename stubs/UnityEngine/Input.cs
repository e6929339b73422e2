// Stand-in for the Unity engine: UnityEngine.Input, only the members the game calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Input
    {
        static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>(), _nextKeys = new HashSet<KeyCode>();
        static readonly HashSet<int> _buttons = new HashSet<int>(), _nextButtons = new HashSet<int>();
        static Vector3 _mouse, _nextMouse;

        public static bool anyKeyDown => _keys.Count > 0 || _buttons.Count > 0;
        public static Vector3 mousePosition => _mouse;
        public static bool GetKeyDown(KeyCode key) => _keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => _buttons.Contains(button);
        /// <summary>
        /// This is true only for the frame in which a press is down, just like GetMouseButtonDown;
        /// Unity's GetMouseButton stays true for as long as the button is held.
        /// </summary>
        public static bool GetMouseButton(int button) => _buttons.Contains(button);

        // Stand-in only: the host's input; a press is down for exactly the next frame.
        public static void PressKey(KeyCode key) => _nextKeys.Add(key);
        public static void PressMouseButton(int button) => _nextButtons.Add(button);
        public static void SetMousePosition(Vector3 position) => _nextMouse = position;

        internal static void Latch()
        {
            _keys.UnionWith(_nextKeys);
            _buttons.UnionWith(_nextButtons);
            _nextKeys.Clear();
            _nextButtons.Clear();
            _mouse = _nextMouse;
        }

        internal static void Clear()
        {
            _keys.Clear();
            _buttons.Clear();
        }

        internal static void Reset()
        {
            Clear();
            _nextKeys.Clear();
            _nextButtons.Clear();
            _mouse = _nextMouse = default;
        }
    }
}

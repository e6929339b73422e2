// Stand-in for the Unity engine: UnityEngine.KeyCode, only the members the game calls.
namespace UnityEngine
{
    public enum KeyCode { Return = 13, Escape = 27, Space = 32, KeypadEnter = 271 }
}

// Stand-in for the Unity engine: UnityEngine.SceneManagement.Scene, only the members the game calls.
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string _name;
        internal Scene(string name) { _name = name; }
        public string name => _name ?? "";
    }
}

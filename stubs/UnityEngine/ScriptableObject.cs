// Stand-in for the Unity engine: UnityEngine.ScriptableObject, only the members the game calls.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Engine.InitFields(Activator.CreateInstance(typeof(T), true));
    }
}

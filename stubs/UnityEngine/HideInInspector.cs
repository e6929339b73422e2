// Stand-in for the Unity engine: UnityEngine.HideInInspector, only the members the game calls.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}

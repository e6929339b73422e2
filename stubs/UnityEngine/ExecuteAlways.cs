// Stand-in for the Unity engine: UnityEngine.ExecuteAlways, only the members the game calls.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
}

// Stand-in for the Unity engine: UnityEngine.HeaderAttribute, only the members the game calls.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}

// Stand-in for the Unity engine: UnityEngine.Serialization.FormerlySerializedAsAttribute, only the members the game calls.
using System;
using UnityEngine;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

using System;
using UnityEngine;

namespace game
{
    public static class GameExtensions
    {
        public static void ExecAfterDelay(this MonoBehaviour behaviour, Action action, float delay)
        {
            throw new NotImplementedException();
        }
        public static GameObject GetChildGameObject(this GameObject gameObject, string childName) => throw new NotImplementedException();
    }
}

using System;
using System.Collections;
using UnityEngine;

namespace game
{
    public static class GameExtensions
    {
        /// <summary>
        /// Runs the action after the delay in seconds on the behaviour; 0 means the next frame.
        /// </summary>
        public static void ExecAfterDelay(this MonoBehaviour behaviour, Action action, float delay)
        {
            behaviour.StartCoroutine(Delayed(action, delay));
        }

        /// <summary>
        /// The first object of that name anywhere below, inactive ones included; null if none.
        /// </summary>
        public static GameObject GetChildGameObject(this GameObject gameObject, string childName)
        {
            foreach (var child in gameObject.GetComponentsInChildren<Transform>(true))
            {
                if (child.gameObject != gameObject && child.name == childName)
                {
                    return child.gameObject;
                }
            }
            return null;
        }

        private static IEnumerator Delayed(Action action, float delay)
        {
            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }
            else
            {
                yield return null;
            }
            action();
        }
    }
}

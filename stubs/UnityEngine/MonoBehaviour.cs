// Stand-in for the Unity engine: UnityEngine.MonoBehaviour, only the members the game calls.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!_go.activeInHierarchy || !Engine.Live(_go))
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine._routines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine is not null) routine._done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Engine._routines) if (co._owner == this) co._done = true;
        }
    }
}

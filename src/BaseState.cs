using System.Collections;

namespace game
{
    /// <summary>
    /// A character state: entered, ticked as a coroutine, then exited; each part does nothing
    /// unless a state overrides it.
    /// </summary>
    public abstract class BaseState
    {
        public virtual IEnumerator Tick()
        {
            yield break;
        }

        public virtual void OnStateEnter()
        {
        }

        public virtual void OnStateExit()
        {
        }
    }
}

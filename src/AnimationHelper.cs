using UnityEngine;
using UnityEngine.Events;

namespace game
{
    /// <summary>
    /// Sits beside a character's Animator; the work clips' animation event calls OnAnimationSync.
    /// </summary>
    public class AnimationHelper : MonoBehaviour
    {
        public UnityEvent AnimationSync { get; } = new UnityEvent();

        public void OnAnimationSync()
        {
            AnimationSync.Invoke();
        }
    }
}

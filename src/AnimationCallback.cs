using UnityEngine;
using UnityEngine.Events;

namespace game
{
    /// <summary>
    /// Sits beside a spawn Animator; the spawn clip's animation event calls OnAnimationCallback.
    /// </summary>
    public class AnimationCallback : MonoBehaviour
    {
        public UnityEvent CallbackEvent { get; } = new UnityEvent();

        public void OnAnimationCallback()
        {
            CallbackEvent.Invoke();
        }
    }
}

// Stand-in for the Unity engine: UnityEngine.StateMachineBehaviour, only the members the game calls.
namespace UnityEngine
{
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        internal bool _awoken;
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}

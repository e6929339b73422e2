// Stand-in for the Unity engine: UnityEngine.AnimatorControllerParameter, only the members the game calls.
namespace UnityEngine
{
    public class AnimatorControllerParameter
    {
        public string name { get; internal set; }
    }
}

// Stand-in for the Unity engine: UnityEngine.WaitForSeconds, only the members the game calls.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }
}

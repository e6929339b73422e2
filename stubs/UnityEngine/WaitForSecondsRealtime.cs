// Stand-in for the Unity engine: UnityEngine.WaitForSecondsRealtime, only the members the game calls.
namespace UnityEngine
{
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float _time;
        double _until = -1;

        public WaitForSecondsRealtime(float time) { _time = time; }

        public override bool keepWaiting
        {
            get
            {
                if (_until < 0) _until = Time._unscaled + _time;
                if (Time._unscaled < _until) return true;
                _until = -1;
                return false;
            }
        }
    }
}

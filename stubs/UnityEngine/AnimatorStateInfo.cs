// Stand-in for the Unity engine: UnityEngine.AnimatorStateInfo, only the members the game calls.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly int _hash, _tag;
        readonly float _time;

        internal AnimatorStateInfo(int hash, int tag, float time)
        {
            _hash = hash;
            _tag = tag;
            _time = time;
        }

        public float normalizedTime => _time;
        public int shortNameHash => _hash;
        public bool IsTag(string tag) => Animator.StringToHash(tag) == _tag;
        public bool IsName(string name) => Animator.StringToHash(name) == _hash;
    }
}

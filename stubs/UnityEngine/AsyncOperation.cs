// Stand-in for the Unity engine: UnityEngine.AsyncOperation, only the members the game calls.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal readonly string _scene;
        internal AsyncOperation(string scene) { _scene = scene; }
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

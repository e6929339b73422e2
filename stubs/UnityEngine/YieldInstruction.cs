// Stand-in for the Unity engine: UnityEngine.YieldInstruction, only the members the game calls.
namespace UnityEngine
{
    public class YieldInstruction { }
}

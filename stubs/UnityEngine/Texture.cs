// Stand-in for the Unity engine: UnityEngine.Texture, only the members the game calls.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
}

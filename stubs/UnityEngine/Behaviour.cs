// Stand-in for the Unity engine: UnityEngine.Behaviour, only the members the game calls.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (_awoken && _go is not null && Engine.Live(_go) && _go.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }
}

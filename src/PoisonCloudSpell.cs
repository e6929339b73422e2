using UnityEngine;

namespace game
{
    /// <summary>
    /// The shroom's poison cloud: while it is active it scares the workers within its collider.
    /// </summary>
    [RequireComponent(typeof(SphereCollider))]
    public class PoisonCloudSpell : MonoBehaviour
    {
        private SphereCollider _zone;

        private void Awake()
        {
            _zone = GetComponent<SphereCollider>();
        }

        private void Update()
        {
            CLevelController.Instance.GetUnitController()
                .GetWorkersInZoneWithInterface<IScare>(transform.TransformPoint(_zone.center), _zone.radius)
                .ForEach(w => w.ScareMe());
        }
    }
}

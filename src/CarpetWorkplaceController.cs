using UnityEngine;

namespace Interactable
{
    /// <summary>
    /// The carpet worker's workplace: the parent the CarpetWorker finds and flies back to.
    /// </summary>
    public class CarpetWorkplaceController : MonoBehaviour
    {
    }
}

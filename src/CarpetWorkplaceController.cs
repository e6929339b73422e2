using UnityEngine;

namespace Interactable
{
    public class CarpetWorkplaceController : MonoBehaviour
    {
    }
}

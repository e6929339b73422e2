using UnityEngine;

namespace game
{
    public class PoisonCloudSpell : MonoBehaviour
    {
    }
}

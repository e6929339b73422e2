using UnityEngine;

namespace game
{
    /// <summary>
    /// A production building with its own drop point; a blocked building takes no bags.
    /// </summary>
    public class YankeeBuilding : MonoBehaviour
    {
        public ResourcesDropPoint ResourcesDropPoint;

        public bool IsBlocked { get; private set; }

        public void BlockBuilding()
        {
            IsBlocked = true;
        }

        public void FreeBuilding()
        {
            IsBlocked = false;
        }
    }
}

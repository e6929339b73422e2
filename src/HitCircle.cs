using UnityEngine;

namespace game
{
    /// <summary>
    /// The circle drawn under an enemy while the mouse is over it; hidden at start.
    /// </summary>
    public class HitCircle : MonoBehaviour
    {
        private void Awake()
        {
            Hide();
        }

        public void Show(bool flag)
        {
            foreach (var r in GetComponentsInChildren<Renderer>(true))
            {
                r.enabled = flag;
            }
        }

        public void Hide()
        {
            Show(false);
        }
    }
}

using UnityEngine;

namespace game
{
    /// <summary>
    /// A bar whose Fill object is scaled along x to the filled fraction.
    /// </summary>
    public class CProgressBar : MonoBehaviour
    {
        public Transform Fill;

        public void FillPercentAmount(float amount)
        {
            var scale = Fill.localScale;
            scale.x = Mathf.Clamp01(amount);
            Fill.localScale = scale;
        }
    }
}

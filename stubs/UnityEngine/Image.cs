// Stand-in for the Unity engine: UnityEngine.UI.Image, only the members the game calls.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        [SerializeField] private Sprite _sprite;
        [SerializeField] private Color _color = Color.white;
        [SerializeField] private float _fillAmount = 1f;

        public Sprite sprite { get => _sprite; set => _sprite = value; }
        public Color color { get => _color; set => _color = value; }
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
        public float alphaHitTestMinimumThreshold { get; set; }

        /// <summary>Sizes the RectTransform to the sprite's rect in pixels.</summary>
        public void SetNativeSize()
        {
            var rectTransform = GetComponent<RectTransform>();
            if (_sprite != null && rectTransform != null) rectTransform.sizeDelta = _sprite.rect.size;
        }
    }
}

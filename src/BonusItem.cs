/*
 * Bonus icon that hides itself when the profile has its bonus turned off. On hover it lights its
 * glow image and asks the BonusScene above it to show a hint at its "hint_pos" child.
 */
using Interactable;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace game
{
    public class BonusItem : MonoBehaviour
    {
        public BonusTypes Type;
        public int BonusGroup;
        public string DescriptionKey;
        public Sprite InterfaceIcon;
        public Image GlowImage;
        
        private void Awake()
        {
            var childImages = GetComponentsInChildren<Image>(true);
            foreach (var childImage in childImages)
            {
                // A threshold of 0 lets every pixel of the item's images take pointer hits,
                // transparent ones included.
                childImage.alphaHitTestMinimumThreshold = 0f;
            }

            if (!GameController.Instance.Profile.IsBonusActive(Type))
            {
                gameObject.SetActive(false);
            }
        }

        public void OnPointerEnter()
        {
            GlowImage.enabled = true;
            
            var position = transform.Find("hint_pos").position;
            GetComponentInParent<BonusScene>().ShowHint(this, position);
        }
        
        public void OnPointerExit()
        {
            GlowImage.enabled = false;
            
            GetComponentInParent<BonusScene>().HideHint();
        }
    }
}

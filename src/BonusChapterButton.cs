/*
 * Unlocks a bonus chapter button once level 45 has a medal. While the button is locked, a click
 * shows a requirements tooltip for three seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace game
{
    public class BonusChapterButton : MonoBehaviour, IPointerClickHandler
    {
        public GameObject BonusChapterRequirementsTooltip;
        private GameController _gameController;
        
        private Button _button;
        private Image _buttonImage;
        
        private void Awake()
        {
            _gameController = GameController.Instance;
            _button = GetComponent<Button>();
            _buttonImage = GetComponent<Image>();
        }

        /// <summary>
        /// The medal is rechecked each time the button is enabled, and Unity runs Awake before
        /// OnEnable, so the controller is already cached.
        /// </summary>
        private void OnEnable()
        {
            if (_gameController.Profile.GetLevelStats(45).Medal > 0)
            {
                _button.interactable = true;
                BonusChapterRequirementsTooltip.gameObject.SetActive(false);
            }
            else
            {
                _button.interactable = false;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks on an unlocked button are ignored, and so are clicks while the tooltip is up,
            // which keeps a second delayed hide from being scheduled.
            if (_button.interactable || BonusChapterRequirementsTooltip.gameObject.activeSelf)
            {
                return;
            }
            
            BonusChapterRequirementsTooltip.gameObject.SetActive(true);
            this.ExecAfterDelay(() => { BonusChapterRequirementsTooltip.gameObject.SetActive(false); }, 3f);
        }
    }
}

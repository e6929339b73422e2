/*
 * Keeps a character card's image and button label in step with its CharacterItem asset, including
 * in the editor, and supplies the character's localized description.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game {
    [ExecuteAlways]
    public class CharacterItemHolder : MonoBehaviour {
        [SerializeField] private Image _characterImage;
        [SerializeField] private Text _buttonText;
        [SerializeField] private CharacterItem _characterItem;

        private void OnValidate() {
            if (_characterItem != null) {
                _characterImage.sprite = _characterItem.CharacterSprite;
                // The label is the item's name key wrapped in percent signs rather than resolved
                // text.
                _buttonText.text = "%" + _characterItem.NameKey + "%";
            }
        }

        public string GetDescription() {
            return GameController.Instance.GetTextReplaceController().GetTextByKey(_characterItem.DescKey);
        }
    }
}

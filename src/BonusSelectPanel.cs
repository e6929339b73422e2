/*
 * Shows the bonus options for one level as icon buttons and enables the select button only after
 * one of them is chosen. It reports the confirmed item once through OnSelectionConfirmed and then
 * closes. Open must be given exactly as many items as there are ChoiceButtons; otherwise the panel
 * stays closed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace game {
    public class BonusSelectPanel : Panel {
        public delegate void SelectionConfirmedDelegate(BonusItem selectedItem);

        public List<Button> ChoiceButtons;
        public Text Description;
        public Button SelectButton;

        /// <summary>
        /// Public delegate field that BonusScene subscribes to; ConfirmSelection refuses to close
        /// the panel while it is null.
        /// </summary>
        public SelectionConfirmedDelegate OnSelectionConfirmed;

        private List<BonusItem> _choices;
        private BonusItem _selectedItem;
        /// <summary>
        /// The localized "NewBonusMessage" is fetched on the first Open and reused afterward.
        /// </summary>
        private string _baseDescription;
        private bool _selectionConfirmed = false;

        /// <summary>
        /// Resets the confirmation guard, puts each item's icon at its native size on the button
        /// with the same index, and shows each button's first child. The description starts at the
        /// base message, and selecting is disabled until Select runs.
        /// </summary>
        public void Open(List<BonusItem> choices) {
            _selectionConfirmed = false;
            if (string.IsNullOrEmpty(_baseDescription)) {
                _baseDescription = GameController.Instance.GetTextReplaceController().GetTextByKey("NewBonusMessage");
            }

            if (choices.Count != ChoiceButtons.Count) {
                Debug.LogError("Trying to open BonusSelectPanel, but number of choices != num of slots");
                return;
            }

            _choices = choices;
            for (var i = 0; i < _choices.Count; ++i) {
                var choiceImage = ChoiceButtons[i].GetComponent<Image>();
                choiceImage.sprite = _choices[i].InterfaceIcon;
                choiceImage.SetNativeSize();
                ChoiceButtons[i].transform.GetChild(0).gameObject.SetActive(true);
            }
            Open();
            Description.text = _baseDescription;
            SelectButton.interactable = false;
        }

        /// <summary>
        /// Hides the first child on button i only and shows it on every other button, then shows
        /// the chosen item's localized description and enables confirming.
        /// </summary>
        public void Select(int i) {
            for (var j = 0; j < ChoiceButtons.Count; ++j) {
                ChoiceButtons[j].transform.GetChild(0).gameObject.SetActive(i != j);
            }

            _selectedItem = _choices[i];
            Description.text = GameController.Instance.GetTextReplaceController().GetTextByKey(_selectedItem.DescriptionKey);
            SelectButton.interactable = true;
        }

        /// <summary>
        /// Guards against a second confirmation and against having no listener. The listener runs
        /// before Close, so it can reopen the panel within the same call.
        /// </summary>
        public void ConfirmSelection() {
            if (_selectionConfirmed) {
                Debug.LogError("BonusSelectPanel - ConfirmSelection called twice");
                return;
            }

            if (OnSelectionConfirmed == null) {
                Debug.LogError("OnSelectionConfirmed delegate is not set");
                return;
            }

            _selectionConfirmed = true;
            OnSelectionConfirmed(_selectedItem);
            Close();
        }
    }
}

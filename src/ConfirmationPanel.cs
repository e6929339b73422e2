/*
 * A panel that closes itself on confirm or discard and then raises the matching UnityEvent. If a
 * text key is set, its localized text fills the first Text child on Awake.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace game {
    public class ConfirmationPanel : Panel {
        public UnityEvent OnConfirmed = new UnityEvent();
        public UnityEvent OnDiscarded = new UnityEvent();
        
        public string ConfirmationTextKey;

        private void Awake() {
            if(string.IsNullOrEmpty(ConfirmationTextKey)) { return; }
            
            GetComponentInChildren<Text>().text =
                GameController.Instance.GetTextReplaceController().GetTextByKey(ConfirmationTextKey);
        }

        /// <summary>
        /// Closes before invoking, so listeners see the panel already closed and can open another
        /// one.
        /// </summary>
        public void Confirm() {
            Close();
            OnConfirmed.Invoke();
        }

        public void Discard() {
            Close();
            OnDiscarded.Invoke();
        }
    }
}

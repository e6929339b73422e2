/*
 * Fills the character overview panel with a character's description when that character's button
 * is clicked. Escape returns to the main menu with the extras panel open, unless the overview
 * panel is current.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace game {
    public class CharactersScene : MonoBehaviour {
        public Panel CharacterOverviewPanel;
        public Text CharacterOverviewText;

        private void Awake() {
            // Only active holders are found, and each listener captures its own holder, so every
            // button shows its own character's text.
            foreach (var charactersItemHolder in GetComponentsInChildren<CharacterItemHolder>().ToList()) {
                charactersItemHolder.GetComponentInChildren<Button>().onClick.AddListener(() => {
                    CharacterOverviewText.text = charactersItemHolder.GetDescription();
                    CharacterOverviewPanel.Open();
                });
            }
        }

        private void Update() {
            // While the overview panel is current, Escape is not handled here, so it does not
            // leave the scene.
            if (CharacterOverviewPanel.IsCurrent) {
                return;
            }
            if (Input.GetKeyDown(KeyCode.Escape)) {
                CMainMenuScene.OpenExtrasOnLoad = true;
                GameController.Instance.GetSceneManager().MoveToScene("MainMenuScene", true);
            }
        }
    }
}

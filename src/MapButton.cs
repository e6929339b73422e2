using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    /// <summary>
    /// A level (or mini-game) button on the map: a click plays its level through the map, hovering
    /// it while enabled shows its bubble. Needs a Button on its object.
    /// </summary>
    public class MapButton : MonoBehaviour
    {
        public static Dictionary<MINIGAME_TYPE, string> MiniGameTypeToTransKey { get; } = new Dictionary<MINIGAME_TYPE, string>
        {
            { MINIGAME_TYPE.MG_CARDS, "MG_cards" },
            { MINIGAME_TYPE.MG_SHOOTING, "MG_shooting" },
            { MINIGAME_TYPE.MG_BATTLESHIPS, "MG_battleships" },
            { MINIGAME_TYPE.MG_TOURNAMENT, "MG_tournament" },
            { MINIGAME_TYPE.MG_RACE, "MG_race" }
        };

        public int LevelNumber;
        /// <summary>
        /// False for a collector's edition level.
        /// </summary>
        public bool IsStandardEdition = true;
        public MINIGAME_TYPE MiniGameType;
        public bool HasPuzzlePart;
        /// <summary>
        /// The finger's picture while this button is the selected one.
        /// </summary>
        public Sprite SelectionSprite;
        /// <summary>
        /// Cartoon scene played before the level, if any.
        /// </summary>
        public string CartoonName;
        /// <summary>
        /// Cartoon scene played after the level is finished, if any.
        /// </summary>
        public string AfterLevelCartoonName;

        private MapSceneController _controller;
        private Button _button;

        public LevelStatistics Stats => GameController.Instance.Profile.GetLevelStats(LevelNumber);

        public void Init(MapSceneController controller)
        {
            _controller = controller;
            _button = GetComponent<Button>();
            _button.onClick.AddListener(() => _controller.PlayLevel(this));
        }

        public void Enable()
        {
            _button.interactable = true;
        }

        public void Disable()
        {
            _button.interactable = false;
        }

        public void OnPointerEnter()
        {
            if (_button.interactable)
            {
                _controller.ShowBubble(this);
            }
        }

        public void OnPointerExit()
        {
            _controller.HideBubble();
        }
    }
}

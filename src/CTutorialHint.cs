/*
 * One tutorial message with its arrows, driven by the trigger components on the same object.
 * InitListners splits those triggers into show and hide lists by HideTrigger and initializes only
 * the show triggers. The controller checks IsUncompletedShowTriggersExists to decide readiness and
 * then runs Show, which initializes the hide triggers, fills in the localized text and places
 * arrows. Show then waits until the hide triggers fire or the show time runs out. Hide deactivates
 * the hint and its arrows, marks it shown and raises OnHintCompletedEvent, which chained triggers
 * listen to.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace game
{
    public class CTutorialHint : MonoBehaviour
    {
        [HideInInspector]
        public UnityEvent OnHintCompletedEvent = new UnityEvent();
        public List<GameObject> ObjectsToPoint = new List<GameObject>();
        public int MinimumTriggersRequired;
        public int MinimumHideTriggersRequired;
        public CTutorialArrow TutorialArrowPrefab;
        public bool DisableForEasyMode;
        public bool PointToDynamicObject;
        public float CustomShowTime;
        public bool GenerateText = true;
        private int _triggeredEventsCount;
        private float _timeActive;
        private float _showTime;
        private Text _text;
        private bool _isShown;
        private List<GameEventTrigger> _triggersToShow = new List<GameEventTrigger>();
        private List<GameEventTrigger> _triggersToHide = new List<GameEventTrigger>();
        private readonly List<CTutorialArrow> _tutorialArrows = new List<CTutorialArrow>();

        public bool IsShown => _isShown;

        /// <summary>
        /// With a minimum set, the hint waits until at least that many show triggers have fired:
        /// with 1 of 3 fired and a minimum of 2 it still waits. With no minimum it waits until all
        /// have fired, and an empty list never waits.
        /// </summary>
        public bool IsUncompletedShowTriggersExists()
        {
            if (MinimumTriggersRequired > 0)
            {
                return _triggersToShow.Count(t => t.CheckIfTriggered()) < MinimumTriggersRequired;
            }
            
            return _triggersToShow.Find(t => !t.CheckIfTriggered()) != null;
        }

        public IEnumerator Show(float messageShowTime)
        {
            foreach (var trigger in _triggersToHide)
            {
                trigger.Init();
            }
            
            // A positive CustomShowTime overrides the time passed in by the controller.
            _showTime = CustomShowTime > 0 ? CustomShowTime : messageShowTime;
            gameObject.SetActive(true);
            transform.GetChild(0).gameObject.SetActive(true);
            
            var gameController = GameController.Instance;
            if (GenerateText)
            {
                _text = GetComponentInChildren<Text>();
                // The key is built from the level number and the hint's 1-based sibling position;
                // level 3 with this hint as the first child gives "Tutorial3_1".
                var key = $"Tutorial{gameController.CurrentLevelNumber}_{transform.GetSiblingIndex() + 1}";
                _text.text = gameController.GetTextReplaceController().GetTextByKey(key);
            }

            InitArrows();
            // Hide triggers are checked each frame. Hide also sets _isShown, so the loop ends on
            // that frame, and a hint already hidden by InitArrows ends at once. If time runs out,
            // the hint hides itself.
            while (_timeActive < _showTime)
            {
                if (CheckHideTrigegrs())
                {
                    Hide();
                }
                
                if (_isShown)
                {
                    yield break;
                }
                
                _timeActive += Time.deltaTime;
                yield return null;
            }

            Hide();
        }

        public void SetObjectToPoint(GameObject obj)
        {
            ObjectsToPoint = new List<GameObject>() { obj };
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            _tutorialArrows.ForEach(arrow => arrow.gameObject.SetActive(false));
            // IsShown means finished rather than visible, and the controller moves on only once it
            // is set.
            _isShown = true;
            OnHintCompletedEvent.Invoke();
        }
        
        public List<GameObject> GetDynamicObjects()
        {
            var objectsToPoint = new List<GameObject>();
            foreach (var showTrigger in _triggersToShow)
            {
                if (showTrigger.GetDynamicObject() != null)
                {
                    objectsToPoint.Add(showTrigger.GetDynamicObject());
                }
            }

            return objectsToPoint;
        }

        private bool CheckHideTrigegrs()
        {
            // With no hide triggers, the hint stays up for the full show time.
            if (_triggersToHide.Count == 0)
            {
                return false;
            }
            
            // With a minimum set, reaching that count hides the hint; otherwise every hide trigger
            // must have fired.
            if (MinimumHideTriggersRequired > 0)
            {
                return _triggersToHide.Count(t => t.CheckIfTriggered()) >= MinimumHideTriggersRequired;
            }
            
            return _triggersToHide.All(t => t.CheckIfTriggered());
        }

        private void InitArrows()
        {
            if (PointToDynamicObject)
            {
                ObjectsToPoint = GetDynamicObjects();
            }
            
            // An easy-mode-disabled hint, even one with no objects to point, is skipped.
            bool dynamicObjectIsHidden = DisableForEasyMode && GameController.Instance.Profile.Difficulty == DIFFICULTY_NAMES.EASY;
            if (dynamicObjectIsHidden)
            {
                Hide();
                return;
            }

            foreach (var objectToPoint in ObjectsToPoint)
            {
                // A missing or inactive target skips the whole hint. Arrows already created for
                // earlier targets are then hidden.
                if (objectToPoint == null || objectToPoint.gameObject.activeSelf == false)
                {
                    Hide();
                    return;
                }

                var arrow = Instantiate(TutorialArrowPrefab, transform.parent);
                arrow.Initialize(objectToPoint);
                _tutorialArrows.Add(arrow);
            }
        }

        public void InitListners()
        {
            var allTriggers = GetComponents<GameEventTrigger>().ToList();
            _triggersToShow = allTriggers.FindAll(t => t.HideTrigger == false);
            _triggersToHide = allTriggers.FindAll(t => t.HideTrigger);

            foreach (var showTrigger in _triggersToShow)
            {
                showTrigger.Init();
            }
        }
    }
}

/*
 * Runs a level's tutorial hints one after another. Awake gathers every CTutorialHint under the
 * object, inactive ones included. Start turns the tutorial off when there are no hints or the
 * profile disables them; otherwise it initializes the hints' show triggers and starts the
 * coroutine, waiting for the level's start event when a level controller exists. The coroutine
 * picks hints with GetNextHint, runs each hint's Show coroutine to its end, and pauses between
 * cycles until every hint is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = System.Object;

namespace game
{
    public class CTutorialControl : MonoBehaviour
    {
        public float TutorialCycleTimeout = 2;
        public float TutorisalMessageShowTime = 10;
        public float TutorialStartDelay;

        private readonly List<CTutorialHint> _hints = new List<CTutorialHint>();
        private readonly List<CTutorialHint> _waitingQueue = new List<CTutorialHint>();

        private int _currentHintIndex;
        private Canvas _canvas;
        private CTutorialHint _currentHint;
        private IPlayerProfile _profile;
        
        private void Awake()
        {
            _profile = GameController.Instance.Profile;
            _canvas = GetComponent<Canvas>();
            _hints.AddRange(GetComponentsInChildren<CTutorialHint>(true));
        }

        private void Start()
        {
            if (_hints.Count == 0 || !_profile.IsHintsEnabled)
            {
                gameObject.SetActive(false);
                return;
            }

            if (CLevelController.Instance != null)
            {
                CLevelController.Instance.OnLevelStarted.AddListener(() =>
                {
                    _hints.ForEach(h => h.InitListners());
                    StartCoroutine(StartTutorialCoroutine());
                });

                return;
            }

            _hints.ForEach(h => h.InitListners());
            StartCoroutine(StartTutorialCoroutine());
        }

        private void OnGUI()
        {
            // The canvas sorting order drops to 1 while time is paused and returns to 2 otherwise.
            _canvas.sortingOrder = Time.timeScale.Equals(0) ? 1 : 2;
        }

        public void OffTutorial()
        {
            GameController.Instance.Profile.IsHintsEnabled = false;
            _hints.ForEach(h => h.Hide());
        }

        /// <summary>
        /// Queued hints whose show triggers have since completed come first. Otherwise the index
        /// walks forward, and a hint still waiting on triggers is queued while the search recurses.
        /// Example with hints A, B, C where B waits: B is queued and C is returned, and a later
        /// call returns B once its triggers are met. Null means no hint is ready now.
        /// </summary>
        private CTutorialHint GetNextHint()
        {
            var hintWithoutDynamicTriggers = _waitingQueue.Find(hint => hint.IsUncompletedShowTriggersExists() == false);
            if (hintWithoutDynamicTriggers != null)
            {
                _waitingQueue.Remove(hintWithoutDynamicTriggers);
                return hintWithoutDynamicTriggers;
            }
            
            if (_currentHintIndex < _hints.Count - 1)
            {
                _currentHintIndex++;
                var nextHint = _hints[_currentHintIndex];
                if (nextHint.IsUncompletedShowTriggersExists())
                {
                    _waitingQueue.Add(nextHint);
                    return GetNextHint();
                }

                return nextHint;
            }

            return null;
        }

        private IEnumerator StartTutorialCoroutine()
        {
            if (TutorialStartDelay > 0)
            {
                yield return new WaitForSeconds(TutorialStartDelay);
            }

            _currentHintIndex = -1;
            while (_hints.Any(h => !h.IsShown))
            {
                if (!_profile.IsHintsEnabled)
                {
                    gameObject.SetActive(false);
                    yield break;
                }
                
                // A null current hint also retries GetNextHint, so hints whose triggers were
                // pending are picked up on later cycles.
                if (_currentHint == null || _currentHint.IsShown)
                {
                    _currentHint = GetNextHint();
                    if (_currentHint != null)
                    {
                        yield return _currentHint.Show(TutorisalMessageShowTime);
                    }
                }

                yield return new WaitForSeconds(TutorialCycleTimeout);
            }
        }
    }
}

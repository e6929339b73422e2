/*
 * Tracks award progress in the player profile and queues each newly completed award for display.
 * Completion comes either from collectable counts reaching an award's threshold or from a direct
 * SetAwardCompleted call. Queued awards are shown one at a time on a single award panel by one
 * coroutine, which is started only when none is running. Awake must run before the public methods,
 * because they use the cached game controller and profile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace game {
    public class CAwardsController : MonoBehaviour {
        [SerializeField] private AwardPanel _awardPanel;
        [SerializeField] private float _awardPanelShowTime = 5f;
        
        private readonly Queue<AwardType> _awardsToShow = new Queue<AwardType>();
        private GameController _gameController;
        private IPlayerProfile _profile;
        private Coroutine _awardsPanelCoroutine;

        /// <summary>
        /// Adds to the profile's count, then completes every award that is not yet done for this
        /// collectable type whose threshold is now reached. For example, with a threshold of 10 and
        /// a count of 9, adding 1 completes it.
        /// </summary>
        public void AddAwardCollectableProgress(AwardCollectableType collectableType, int progressAmount = 1) {
            _profile.AddCollectable(collectableType, progressAmount);
            
            _gameController.AwardsConfig.FindAll(a => a.AwardCollectableType == collectableType && !_profile.IsAwardCompleted(a.Name))
                .ForEach(award => {
                    if (_profile.GetCollectable(collectableType) >= award.CollectableAmount) {
                        SetAwardCompleted(award.Name);
                    }
                });
        }

        public AwardInfo GetAwardInfo(AwardType type) {
            return _gameController.AwardsConfig.Find(a => a.Name == type);
        }

        /// <summary>
        /// Awards without a config entry, or ones that are already completed, are ignored, so each
        /// award is marked and shown at most once.
        /// </summary>
        public void SetAwardCompleted(AwardType type) {
            if (GetAwardInfo(type) == null || _profile.IsAwardCompleted(type)) {
                return;
            }
            _profile.SetAwardCompleted(type);
            _awardsToShow.Enqueue(type);
            if (_awardsPanelCoroutine == null) {
                _awardsPanelCoroutine = StartCoroutine(ShowAwardsPanelCoroutine());
            }
        }

        private void Awake() {
            _gameController = GameController.Instance;
            _profile = _gameController.Profile;
        }

        /// <summary>
        /// Shows each queued award, waits _awardPanelShowTime in real time so a zero time scale
        /// does not stall it, hides the panel and pauses 0.3 s before the next. It clears its
        /// handle at the end so a later award starts a new run.
        /// </summary>
        private IEnumerator ShowAwardsPanelCoroutine() {
            while (_awardsToShow.Count > 0) {
                var awardType = _awardsToShow.Dequeue();
                _awardPanel.SetAward(GetAwardInfo(awardType));
                yield return _awardPanel.Show();
                yield return new WaitForSecondsRealtime(_awardPanelShowTime);
                yield return _awardPanel.Hide();
                yield return new WaitForSecondsRealtime(0.3f);
            }

            _awardsPanelCoroutine = null;
        }
    }
}

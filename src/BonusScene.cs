/*
 * Runs the bonus screen: it groups the BonusItem children by their BonusGroup, shows score
 * progress toward the profile's next bonus level, and opens BonusSelectPanel whenever the profile
 * reports a pending bonus. A confirmed choice comes back through OnBonusSelected, which activates
 * the bonus in the profile, redraws the progress bar and plays a fade-in effect. After the effect,
 * the panel is reopened if another bonus is still pending. The screen can also save a PNG of
 * itself with its buttons and progress bar hidden, then show a fading success or error message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CardGame;
using UnityEngine;
using UnityEngine.UI;

namespace game {
    public class BonusScene : MonoBehaviour, ICheat {
        public BonusSelectPanel BonusSelectPanel;
        public GameObject BonusActivationEffect;
        public GameObject BonusHint;
        public Image ProgressBar;
        public Text ProgressBatText;

        public Text ScreenshotText;
        public Button ScreenshotButton;
        public Button BackButton;
        public GameObject ProgressBarGameObject;

        private AudioSource _audioSource;
        /// <summary>
        /// Maps a zero-based bonus level to the items offered at that level; filled once by
        /// InitBonusGroups and read with Profile.BonusLevel as the key.
        /// </summary>
        private readonly Dictionary<int, List<BonusItem>> _bonusGroups = new Dictionary<int, List<BonusItem>>();
        /// <summary>
        /// Handle of the running success-message fade, kept so a new screenshot can stop it before
        /// the screen is captured.
        /// </summary>
        private Coroutine _messageCoroutine;
        
        /// <summary>
        /// Moves the shared hint object to hintPos and fills its text with the localized
        /// description of the hovered item.
        /// </summary>
        public void ShowHint(BonusItem forItem, Vector3 hintPos) {
            BonusHint.transform.position = hintPos;
            BonusHint.GetComponentInChildren<Text>(true).text = GameController.Instance.GetTextReplaceController().GetTextByKey(forItem.DescriptionKey);
            BonusHint.SetActive(true);
        }

        public void HideHint() {
            BonusHint.SetActive(false);
        }

        public void MakeScreenshot() {
            StartCoroutine(MakeScreenshotCoroutine());
        }

        /// <summary>
        /// The audio source is cached before anything can call ActivateBonusCoroutine, which plays
        /// it.
        /// </summary>
        private void Awake() {
            _audioSource = GetComponent<AudioSource>();

            // Subscribed before any Open call, so ConfirmSelection finds a listener instead of
            // logging an error.
            BonusSelectPanel.OnSelectionConfirmed += OnBonusSelected;

            // The groups must exist before the pending-bonus lookup below, which indexes them by
            // the current bonus level.
            InitBonusGroups();
            RefreshProgressBar();
            if (GameController.Instance.Profile.HasPendingBonus()) {
                var choices = _bonusGroups[GameController.Instance.Profile.BonusLevel];
                BonusSelectPanel.Open(choices);
            }
        }

        /// <summary>
        /// Fills the bar toward the score needed for the current bonus level. When BonusLevel has
        /// passed the last entry of ScorePointsLevels, it shows a full bar and the localized
        /// "maximum_reached" text instead.
        /// </summary>
        private void RefreshProgressBar() {
            var profile = GameController.Instance.Profile;
            var pointsLevels = GameController.Instance.GetProfileManager().ScorePointsLevels;
            if (profile.BonusLevel >= pointsLevels.Count) {
                ProgressBar.fillAmount = 1;
                ProgressBatText.text = GameController.Instance.GetTextReplaceController().GetTextByKey("maximum_reached");
            } else {
                var thisLevelNeeded = pointsLevels[profile.BonusLevel];
                // The ratio is taken in float to avoid integer division; for example, 450 points
                // against a threshold of 1000 gives a fill of 0.45 and the label "450/1000".
                ProgressBar.fillAmount = (float) profile.TotalScore / thisLevelNeeded;
                ProgressBatText.text = $"{profile.TotalScore}/{thisLevelNeeded}";
            }
        }

        /// <summary>
        /// Called by BonusSelectPanel. The profile is updated first, so the progress bar and the
        /// pending-bonus check at the end of the coroutine both see the new bonus level.
        /// </summary>
        private void OnBonusSelected(BonusItem bonusItem) {
            GameController.Instance.Profile.ActivateBonus(bonusItem.Type);
            RefreshProgressBar();
            StartCoroutine(ActivateBonusCoroutine(bonusItem));
        }

        private IEnumerator ActivateBonusCoroutine(BonusItem bonusItem) {
            // The activation effect is moved onto the chosen item, and the item is switched on so
            // it can be faded in.
            BonusActivationEffect.transform.position = bonusItem.transform.position;
            BonusActivationEffect.gameObject.SetActive(true);
            bonusItem.gameObject.SetActive(true);
            var itemImage = bonusItem.transform.Find("image").GetComponent<Image>();
            _audioSource.Play();
            // Fades the item's image from transparent to opaque white over 2 seconds before the
            // effect is hidden.
            yield return CommonIncludes.UniversalTimeLerp(0.0f, 1.0f, 2.0f,
                (v) => { itemImage.color = new Color(1.0f, 1.0f, 1.0f, v); });
            BonusActivationEffect.gameObject.SetActive(false);

            // Several bonus levels may have been earned at once, so the panel opens again for the
            // next level until nothing is pending.
            if (GameController.Instance.Profile.HasPendingBonus()) {
                var options = _bonusGroups[GameController.Instance.Profile.BonusLevel];
                BonusSelectPanel.Open(options);
            }
        }

        /// <summary>
        /// Hides the overlay controls and any running message, then waits a frame so they are not
        /// drawn in the capture. After saving, it waits another frame and brings the controls back.
        /// The message text is left to MessageCoroutine.
        /// </summary>
        private IEnumerator MakeScreenshotCoroutine() {
            ScreenshotButton.gameObject.SetActive(false);
            BackButton.gameObject.SetActive(false);
            ProgressBarGameObject.SetActive(false);
            ScreenshotText.gameObject.SetActive(false);
            if (_messageCoroutine != null) {
                StopCoroutine(_messageCoroutine);
            }
            
            // Lets one frame render without the hidden controls before the screen is captured.
            yield return null;
            
            Texture2D screenshotTexture = null;
            try {
                // The name carries a timestamp down to the second, so it lands in
                // GameController.ImagesSavePath under a new name for each capture taken in a
                // different second.
                var fileName = string.Format("NewYankee_Screenshot{0:__dd_MM_yy__hh_mm_ss}.png", DateTime.Now);
                var imagePath = Path.Combine(GameController.Instance.ImagesSavePath, fileName);
                screenshotTexture = ScreenCapture.CaptureScreenshotAsTexture();
                // If a file with this name already exists, such as from a second capture in the
                // same second, the existing file is kept and nothing is written.
                if (!File.Exists(imagePath)) {
                    File.WriteAllBytes(imagePath, screenshotTexture.EncodeToPNG());
                }
                // The captured texture is destroyed here, or in the catch when writing fails,
                // because it is not freed automatically.
                Destroy(screenshotTexture);

                // The success message is built from the "saveScreenshot" text with the saved path
                // inserted.
                var succesMessage = GameController.Instance.GetTextReplaceController().GetTextWithParameter("saveScreenshot", imagePath);
                _messageCoroutine = StartCoroutine(MessageCoroutine(succesMessage));
            } catch (Exception error) {
                // Any failure while capturing or writing is logged and reported with the localized
                // "ErrorScreenshotMessage" text instead of the success message.
                Debug.LogError(error);
                if (screenshotTexture != null) {
                    Destroy(screenshotTexture);
                }
                var errorMessage = GameController.Instance.GetTextReplaceController().GetTextByKey("ErrorScreenshotMessage");
                StartCoroutine(MessageCoroutine(errorMessage));
            }
            
            // One more frame passes before the controls reappear.
            yield return null;
            
            ScreenshotButton.gameObject.SetActive(true);
            BackButton.gameObject.SetActive(true);
            ProgressBarGameObject.SetActive(true);
        }

        /// <summary>
        /// Fades the message text in over 1 second, keeps it for 5 seconds of scaled time, fades it
        /// out over 1 second and then hides it.
        /// </summary>
        private IEnumerator MessageCoroutine(string text) {
            ScreenshotText.text = text;
            ScreenshotText.gameObject.SetActive(true);
            yield return CommonIncludes.UniversalTimeLerp(0.0f, 1.0f, 1.0f, (alpha) => {
                var color = ScreenshotText.color;
                color.a = alpha;
                ScreenshotText.color = color;
            });
            
            yield return new WaitForSeconds(5);
            
            yield return CommonIncludes.UniversalTimeLerp(1.0f, 0.0f, 1.0f, (alpha) => {
                var color = ScreenshotText.color;
                color.a = alpha;
                ScreenshotText.color = color;
            });
            ScreenshotText.gameObject.SetActive(false);
        }

        /// <summary>
        /// Includes inactive children, so every bonus item is grouped whether or not it is shown
        /// yet. BonusGroup is one-based in the items and zero-based here; an item with group 1
        /// lands under key 0, which matches BonusLevel 0.
        /// </summary>
        private void InitBonusGroups() {
            foreach (BonusItem item in GetComponentsInChildren<BonusItem>(true)) {
                var bonusGroup = item.BonusGroup - 1;
                if (!_bonusGroups.ContainsKey(bonusGroup)) {
                    _bonusGroups[bonusGroup] = new List<BonusItem>();
                }
                _bonusGroups[bonusGroup].Add(item);
            }
        }
        
        /// <summary>
        /// Stores level 0 statistics with a best score of 10,000,000 and reloads the scene, so
        /// Awake recomputes the progress bar and the pending bonus from the updated profile.
        /// </summary>
        public void NumPadEnterCheat() {
            var levelStats = new LevelStatistics(0) {
                BestScore = 10000000
            };
            GameController.Instance.Profile.SetLevelStats(levelStats.LevelNumber, levelStats);
            GameController.Instance.GetSceneManager().ReloadCurrentScene();
        }
    }
}

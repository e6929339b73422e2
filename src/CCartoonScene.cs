/*
 * Plays a sequence of cartoons, each an animator prefab with frames that carry text, an optional
 * animator trigger and positioned speech bubbles. Each frame lasts SingleFrameTime seconds before
 * the next starts. After the last frame of a cartoon, the next cartoon's prefab replaces the
 * previous one. After the last cartoon, or on Escape or SkipAll, the scene moves on exactly once.
 * Skip jumps straight to the next frame.
 */
using System.Collections;
using System.Collections.Generic;
using RotaryHeart.Lib.SerializableDictionary;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace game {
    public class CCartoonScene : MonoBehaviour {
        public List<CartoonSO> Cartoons;
        public float SingleFrameTime = 10f;
        public string MusicClip;

        public float HideTime = 0.25f;
        public Transform CartoonTransform;
        public Text Text;

        public BubbleTypeToPrefabDictionary BubbleDict = new BubbleTypeToPrefabDictionary();

        /// <summary>
        /// Starts at -1 so the first ShowNextCartoon call, from Start, lands on index 0.
        /// </summary>
        private int _currentCartoonIndex = -1;
        private int _currentFrameIndex;
        private readonly List<GameObject> _bubbles = new List<GameObject>();
        private float _timer;
        /// <summary>
        /// Set by the first SkipAll so that later calls from Escape or the end of the list do not
        /// request the scene change again.
        /// </summary>
        private bool _isNextSceneActive;

        private GameController _gameController;
        private CSoundManager _soundManager;
        private TextReplaceController _textReplaceController;
        private CSceneManager _sceneManager;
        private Animator _cartoonAnimation;

        /// <summary>
        /// When playing inside the "AllCartoon" scene, it returns to the main menu and asks it to
        /// open the extras panel. Otherwise it goes to the scene the scene manager names for after
        /// the cartoon.
        /// </summary>
        public void SkipAll() {
            if (_isNextSceneActive) {
                return;
            }
            _isNextSceneActive = true;
            if (_sceneManager.ActiveScene.name == "AllCartoon") {
                CMainMenuScene.OpenExtrasOnLoad = true;
                _sceneManager.MoveToScene("MainMenuScene", true);
            } else {
                _sceneManager.MoveToScene(_sceneManager.GetAfterCartoonScene(), false);
            }
        }

        /// <summary>
        /// Stops the pending timer coroutine first, so the skipped frame's delayed call cannot
        /// advance a second time.
        /// </summary>
        public void Skip() {
            StopAllCoroutines();
            StartCoroutine(ShowNextFrame());
        }

        private void Update() {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                SkipAll();
            }
        }

        private void Awake() {
            _gameController = GameController.Instance;
            _soundManager = _gameController.GetSoundManager();
            _textReplaceController = _gameController.GetTextReplaceController();
            _sceneManager = _gameController.GetSceneManager();
            
            _soundManager.StartMusicClip(MusicClip);
        }

        private void Start() {
            ShowNextCartoon();
        }

        /// <summary>
        /// Advances one frame, or moves on to the next cartoon once the frame index passes the last
        /// frame. The index is incremented before the wait, so Skip and the timer both land on the
        /// following frame. After the wait, a fresh coroutine runs the next frame.
        /// </summary>
        private IEnumerator ShowNextFrame() {
            ClearBubbles();

            var cartoon = Cartoons[_currentCartoonIndex];

            if (cartoon.Frames.Count <= _currentFrameIndex) {
                ShowNextCartoon();
                yield break;
            }

            var frame = cartoon.Frames[_currentFrameIndex];
            
            if (!string.IsNullOrEmpty(frame.AnimatorTrigger)) {
                _cartoonAnimation.SetTrigger(frame.AnimatorTrigger);
            }
            
            _currentFrameIndex++;
            Text.text = _textReplaceController.GetTextByKey(frame.TranslationKey);
            
            CreateBubbles(frame);

            yield return new WaitForSeconds(SingleFrameTime);
            StartCoroutine(ShowNextFrame());
        }
        
        /// <summary>
        /// The previous cartoon's instance is destroyed before the new prefab is created under
        /// CartoonTransform. Coroutines are stopped so only one frame loop runs for the new
        /// cartoon.
        /// </summary>
        private void ShowNextCartoon() {
            _currentCartoonIndex ++;

            if (_currentCartoonIndex >= Cartoons.Count) {
                SkipAll();
                return;
            }

            if (_cartoonAnimation != null) {
                Destroy(_cartoonAnimation.gameObject);
            }

            var cartoon = Cartoons[_currentCartoonIndex];
            _currentFrameIndex = 0;
            _cartoonAnimation = Instantiate(cartoon.AnimationPrefab, CartoonTransform).GetComponent<Animator>();
            StopAllCoroutines();
            StartCoroutine(ShowNextFrame());
        }

        /// <summary>
        /// Bubble keys are fractions of the parent rect's size. For example, (0.25, 0.5) in an 800
        /// by 600 rect gives an anchored position of (200, 300). The bubble's type picks its prefab
        /// from BubbleDict.
        /// </summary>
        private void CreateBubbles(CartoonFrame frameData) {
            if (frameData.Bubbles.Count == 0) {
                return;
            }
            
            var parentRect = CartoonTransform.GetComponent<RectTransform>();
            foreach (var bubbleData in frameData.Bubbles) {
                var bubbleObject = Instantiate(BubbleDict[bubbleData.Value], CartoonTransform);
                bubbleObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(
                    bubbleData.Key.x * parentRect.rect.width,
                    bubbleData.Key.y * parentRect.rect.height);
                _bubbles.Add(bubbleObject);
            }
        }

        /// <summary>
        /// Called at the start of every frame, so a bubble lives only for the frame that created
        /// it.
        /// </summary>
        private void ClearBubbles() {
            _bubbles.ForEach(Destroy);
            _bubbles.Clear();
        }
            
        public enum BubbleType {
            DEFAULT_LEFT,
            DEFAULT_RIGHT
        }
    }
    
    /// <summary>
    /// Concrete serializable dictionary type so the bubble-type-to-prefab map can be edited in the
    /// inspector.
    /// </summary>
    [System.Serializable]
    public class BubbleTypeToPrefabDictionary : SerializableDictionaryBase<CCartoonScene.BubbleType, GameObject> {
    }
}

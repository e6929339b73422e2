/*
 * Runs a two-sided character dialog while the game is paused through Time.timeScale = 0. Lines are
 * read as localized keys made from a base key plus 1, 2 and so on, with one line per character
 * sprite. The speaker alternates sides on each line, and the active side's panel slides in from
 * off-screen. Lines longer than 150 characters are split at punctuation, and Next shows the
 * remainder before moving on. HidePanel, reached at the end, on Skip or on bad input, stops the
 * animations and restores the time scale to 1.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace game {
    public class CDialog : MonoBehaviour {
        [SerializeField]
        private Image _persLeft;

        [SerializeField]
        private Image _persRight;

        [SerializeField]
        private Text _textLeft;

        [SerializeField]
        private Text _textRight;

        [SerializeField]
        private GameObject _leftPanel;

        [SerializeField]
        private GameObject _rightPanel;

        /// <summary>
        /// Flipped at the start of every line, so it holds the side of the line currently shown.
        /// </summary>
        private bool _isRightActive = false;

        private Sprite[] _charactersSprites;
        private string _stringsKey;
        private int _currentString;
        /// <summary>
        /// Maximum characters shown at once before TextCuter splits a line.
        /// </summary>
        private readonly int _maxLength = 150;

        /// <summary>
        /// True while the current line still has text left in _textPart for Next to show.
        /// </summary>
        private bool _notAllText;
        private string _textPart;
        private AudioSource _audioSource;
        
        private TextReplaceController _textReplaceController;
        private GameObject _panel;
        private Coroutine _animationCoroutine;
        private float _leftPanelXPos;
        private float _rightPanelXPos;

        /// <summary>
        /// Stores the panels' resting x positions as slide-in targets, and hides the dialog root,
        /// which is the first child.
        /// </summary>
        void Awake() {
            _textReplaceController = GameController.Instance.GetTextReplaceController();
            _leftPanelXPos = _leftPanel.GetComponent<RectTransform>().anchoredPosition.x;
            _rightPanelXPos = _rightPanel.GetComponent<RectTransform>().anchoredPosition.x;
            _panel = transform.GetChild(0).gameObject;
            _panel.SetActive(false);
        }

        /// <summary>
        /// The flag is stored inverted because ShowNextString flips it before the first line;
        /// passing true therefore puts the first line on the left. An empty key or no sprites
        /// closes the dialog right away, which also restores the time scale.
        /// </summary>
        public void MainStart(Sprite[] persSprites, string stringsKey, bool isLeftActive) {
            Time.timeScale = 0f;
            _currentString = 0;

            _charactersSprites = persSprites ?? new Sprite[0];
            _stringsKey = stringsKey ?? "";
            _isRightActive = isLeftActive;

            if (_stringsKey == "" || _charactersSprites.Length == 0) {
                HidePanel();
                return;
            }
            
            _rightPanel.SetActive(false);
            _leftPanel.SetActive(false);

            _panel.SetActive(true);
            ShowNextString();
        }

        /// <summary>
        /// Ignored while the dialog is hidden; otherwise it finishes the current long line before
        /// starting the next one.
        /// </summary>
        public void Next() {
            if (!_panel.activeSelf)
                return;

            if (_notAllText) {
                ShowNextStringPart();
                return;
            }

            ShowNextString();
        }

        public void Skip() {
            HidePanel();
        }

        /// <summary>
        /// Ends the dialog after as many lines as there are sprites. Line n uses key stringsKey + n
        /// and sprite n-1.
        /// </summary>
        private void ShowNextString() {
            if (_currentString == _charactersSprites.Length) {
                HidePanel();
                return;
            }

            _isRightActive = !_isRightActive;


            _currentString++;
            var textKey = _stringsKey + _currentString;
            var resultString = TextCuter(_textReplaceController.GetTextByKey(textKey));

            var persText = _isRightActive ? _textRight : _textLeft;
            persText.text = resultString;

            if (_currentString <= _charactersSprites.Length) {
                var persImage = _isRightActive ? _persRight : _persLeft;
                persImage.sprite = _charactersSprites[_currentString-1];
            }
            _rightPanel.SetActive(_isRightActive);
            _leftPanel.SetActive(!_isRightActive);

            if (_animationCoroutine != null) {
                StopCoroutine(_animationCoroutine);
            }
            // Slides the active panel from 1000 units beyond its resting x back into place over
            // 0.3 s, stopping any slide still running from the previous line.
            _animationCoroutine = StartCoroutine(CommonIncludes.UniversalTimeLerp(
                _isRightActive ? _rightPanelXPos + 1000 : _leftPanelXPos - 1000,
                _isRightActive ? _rightPanelXPos : _leftPanelXPos,
                0.3f,
                (x) => {
                    var t = (_isRightActive ? _rightPanel : _leftPanel).GetComponent<RectTransform>();
                    var v = t.anchoredPosition;
                    v.x = x;
                    t.anchoredPosition = v;
                })
            );
            
            // A line whose text is exactly "-" is passed over at once, so the next line replaces
            // it.
            if (resultString == "-") {
                ShowNextString();
            }
        }

        /// <summary>
        /// Returns at most about 150 characters and keeps the rest in _textPart. It searches back
        /// from index 150 for a sentence mark; failing that for a comma; and failing that for a
        /// space, where "..." is appended. For example, a 200-character line with a period at index
        /// 120 shows the first 120 characters plus ".", and the rest starts at index 121.
        /// </summary>
        private string TextCuter(string text) {
            _notAllText = text.Length > _maxLength;
            if (!_notAllText)
                return text;

            var cutInd = text.LastIndexOfAny(new[] {'.', '!', '?', ';'}, _maxLength);
            string end;
            if (cutInd < 0) {
                cutInd = text.LastIndexOf(',', _maxLength);

                if (cutInd < 0) {
                    end = "...";
                    cutInd = text.LastIndexOf(' ', _maxLength);
                }
                else {
                    end = ",";
                }
            }
            else {
                end = text[cutInd].ToString();
            }

            _textPart = text.Remove(0, cutInd + 1);

            return text.Substring(0, cutInd) + end;
        }

        /// <summary>
        /// Writes the next piece into both text fields, since only the active side's panel is
        /// visible.
        /// </summary>
        private void ShowNextStringPart() {
            var resultString = TextCuter(_textPart);
            _textLeft.text = resultString;
            _textRight.text = resultString;
        }

        /// <summary>
        /// Also public so outside code can close the dialog and unpause the game.
        /// </summary>
        public void HidePanel() 
        {
            StopAllCoroutines();
            Time.timeScale = 1f;
            _panel.SetActive(false);
        }
    }
}

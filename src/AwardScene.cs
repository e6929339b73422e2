/*
 * Shows award details on hover in an award gallery and returns to the main menu on Escape. Awake
 * looks up the text controller, the player profile and the hint panel's "title" and "text"
 * children. Init then wires each award object in the serialized dictionary to ShowHint and
 * HideHint through its PointerInterface, and swaps in the award sprite for awards the profile
 * marks complete. While an award is hovered, Update keeps the hint on that object every frame and
 * hides it when it rises past TopYHintLimit.
 */
using System;
using RotaryHeart.Lib.SerializableDictionary;
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    [Serializable]
    public class AwardObjectToInfoDict : SerializableDictionaryBase<GameObject, AwardInfo> { }
    
    public class AwardScene : MonoBehaviour
    {
        /// <summary>
        /// Anchored y limit of the hint panel: at or above it Update deactivates the hint, and
        /// below it the hint is active.
        /// </summary>
        public float TopYHintLimit = 343; 
        
        [SerializeField]
        private AwardObjectToInfoDict _awardObjectToInfoDict = new AwardObjectToInfoDict();
        
        [SerializeField]
        private GameObject _awardHint;
        
        private TextReplaceController _textReplaceController;
        private IPlayerProfile _profile;
        private Text _hintName;
        private Text _hintDesc;
        private GameObject _currentHintObject;
        private RectTransform _hintRect;


        private void ShowHint(GameObject awardObject)
        {
            // Init subscribes only dictionary keys, so every object that raises the pointer event
            // has an entry here.
            var info = _awardObjectToInfoDict[awardObject];

            _awardHint.transform.position = awardObject.transform.position;
            _hintDesc.text = _textReplaceController.GetTextByKey(info.TranslationKey);
            // Name and description share one key: for key K, the description reads K and the name
            // reads K_name.
            _hintName.text = _textReplaceController.GetTextByKey(info.TranslationKey + "_name");
            _awardHint.SetActive(true);
            _currentHintObject = awardObject;
        }
        
        private void HideHint(GameObject obj)
        {
            _awardHint.SetActive(false);
            _currentHintObject = null;
        }

        private void Awake()
        {
            _textReplaceController = GameController.Instance.GetTextReplaceController();
            _profile = GameController.Instance.Profile;
            _hintName = _awardHint.transform.Find("title").GetComponent<Text>();
            _hintDesc = _awardHint.transform.Find("text").GetComponent<Text>();
            _hintRect = _awardHint.GetComponent<RectTransform>();
            // Init runs last because it reads _profile, which has to be assigned first.
            Init();
        }

        private void Init()
        {
            foreach (var pair in _awardObjectToInfoDict)
            {
                var awardObject = pair.Key;
                var awardInfo = pair.Value;
                var pi = awardObject.GetComponent<PointerInterface>();
                pi.PointerEnter.AddListener(ShowHint);
                pi.PointerExit.AddListener(HideHint);
                if (_profile.IsAwardCompleted(awardInfo.Name))
                {
                    awardObject.transform.Find("icon").GetComponent<Image>().sprite = awardInfo.AwardSprite;
                }
            }
        }
        
        private void Update()
        {
            if (_currentHintObject != null)
            {
                _awardHint.transform.position = _currentHintObject.transform.position;
                // The panel is re-enabled on each frame it sits below the limit, so the hint
                // reappears once the hovered object moves back down.
                _awardHint.SetActive(_hintRect.anchoredPosition.y < TopYHintLimit);
            }
            
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                GameController.Instance.GetSceneManager().MoveToScene("MainMenuScene", true);
            }
        }
    }
}

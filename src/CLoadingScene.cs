/*
 * Drives the loading screen. It picks one random image from ImageHolder to show, starts loading
 * the scene the scene manager has queued, and fills the progress bar at the average rate the load
 * has shown so far. The scene is activated once the bar is full.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace game {
    public class CLoadingScene : MonoBehaviour {
        public Image ProgressBar;
        public Text HintText;
        public GameObject ImageHolder;
        
        private GameController _gameController;
        private CSceneManager _sceneManager;
        private TextReplaceController _textReplaceController;
        
        private float _amountSpeed = 1.0f;
        private Image _loadingImage;

        private void Awake() {
            _gameController = GameController.Instance;
            _sceneManager = _gameController.GetSceneManager();
            _textReplaceController = _gameController.GetTextReplaceController();
        }

        private void Start() {
            HintText.text = "";
            // Whether the next scene is a level is decided by its name containing "evel".
            var isLevel = _sceneManager.NextScene.Contains("evel");

            // The time scale is reset here because the bar's fill uses Time.deltaTime, which stays
            // zero at a time scale of 0.
            Time.timeScale = 1.0f;
            
            var images = ImageHolder.GetComponentsInChildren<Image>(true);
            _loadingImage = images[Random.Range(0, images.Length)];
            _loadingImage.gameObject.SetActive(true);
            
            StartCoroutine(Load(isLevel));
        }

        private IEnumerator Load(bool isLevel) {
            ProgressBar.transform.GetChild(0).gameObject.SetActive(false);
            
            _sceneManager.StartLoading();
            // Backdating the start by 0.2 s keeps the first rate estimate from dividing by a
            // near-zero elapsed time.
            var startTime = Time.time - 0.2f;
            ProgressBar.fillAmount = 0;
            while (ProgressBar.fillAmount < 1) {
                yield return null;
                // The rate is progress divided by elapsed time. For example, a progress of 0.5
                // after 1.0 s, counted as 1.2 s, fills about 0.42 of the bar per second.
                _amountSpeed = _sceneManager.GetLoadProgress()/(Time.time - startTime);
                ProgressBar.fillAmount += _amountSpeed*Time.deltaTime;
            }
            ProgressBar.fillAmount = 1;
            _sceneManager.ActivateScene();
        }
    }
}

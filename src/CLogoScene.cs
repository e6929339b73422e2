/*
 * Shows, in turn, each logo image listed by the game controller that exists under the streaming
 * assets folder. Each one fades in, holds and fades out, and any key skips it. After the last
 * logo, it moves to the main menu once the screen resolution check has finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace game {
    public class CLogoScene : MonoBehaviour {
        public Image mainImage;
        public float timeToHide = 1.0f;

        private readonly List<Sprite> _sprites = new List<Sprite>();
        private int _currentIndex = -1;
        private readonly List<int> _times = new List<int>();
        private readonly List<bool> _skippables = new List<bool>();
        /// <summary>
        /// Transparent white; each frame's alpha is computed from it.
        /// </summary>
        private readonly Color _fadeColor = new Color(1, 1, 1, 0);

        private float _middleTime;

        private float _currentTime;
        private bool _currentSkippable;

        private GameController _gc;
        private CScreenResolutionController _resolutionController;

        private void Start() {
            _gc = GameController.Instance;
            _resolutionController = _gc.GetScreenResolutionController();
            
            var logoPathes = _gc.GetLogosPathes();
            foreach (var shortPath in logoPathes) {
                var fullPath = Application.streamingAssetsPath + "/" + shortPath;
                if (File.Exists(fullPath)) {
                    _sprites.Add(CommonIncludes.LoadNewSprite(fullPath, 100.0f));
                    // Every logo is given 2000 ms on screen and can be skipped with a key.
                    _times.Add(2000); //тайминг каждой из картинок
                    _skippables.Add(true);
                }
            }

            NextLogo();
            // The extra half second pushes the first logo's alpha below zero at the start. For
            // example, with 4 s total and a middle of 2 s, a time of 4.5 gives (4 - 4.5) / 1 =
            // -0.5, so it stays hidden briefly before fading in.
            _currentTime += .5f;
        }

        /// <summary>
        /// Each sprite is loaded at runtime, so the previous one is destroyed before the index
        /// moves on. Past the end, nothing is started, and Update then hands over to the next
        /// scene.
        /// </summary>
        private void NextLogo() {
            if(_currentIndex >= 0 && _currentIndex < _sprites.Count) {
                Destroy(_sprites[_currentIndex]);
            }
            _currentIndex++;
            if(_currentIndex >= _sprites.Count) { return; }
            
            StartLogo(_currentIndex);
        }

        private void StartLogo(int index) {
            mainImage.color = _fadeColor;
            mainImage.sprite = _sprites[index];
            _currentSkippable = _skippables[index];
            // Total time is the hold time plus a fade on each side. For example, 2000 ms with
            // timeToHide 1 gives 4 s, with the middle at 2 s.
            _currentTime = _times[index] / 1000f + 2 * timeToHide;
            _middleTime = _currentTime * .5f;
        }

        void Update() {
            if (Input.anyKeyDown && _currentSkippable) {
                NextLogo();
            }

            _currentTime -= Time.deltaTime;
            var color = _fadeColor;
            // The time counts down. Above the middle, alpha is (total - time) / timeToHide, which
            // rises from 0; below it, alpha is time / timeToHide, which falls to 0. At 3.5 s or
            // 0.5 s of a 4 s logo, both give 0.5.
            color.a = ((_currentTime > _middleTime) ? (_middleTime * 2 - _currentTime) : _currentTime) / timeToHide;
            mainImage.color = color;
            
            if (_currentTime < 0) {
                NextLogo();
            }

            // Checked every frame, so the scene change happens as soon as the resolution
            // controller reports it is finished.
            if (_currentIndex >= _sprites.Count) {
                MoveToNextScene();
            }
        }

        private void MoveToNextScene() {
            if (_resolutionController.IsCheckWindowHeightCoroutineFinished)
                GameController.Instance.GetSceneManager().MoveToScene("MainMenuScene", false);
        }
    }
}

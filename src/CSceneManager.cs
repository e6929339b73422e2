using UnityEngine;
using UnityEngine.SceneManagement;

namespace game
{
    /// <summary>
    /// Moves between scenes through the loading scene, which loads the next scene in the
    /// background and activates it when its bar is full.
    /// </summary>
    public class CSceneManager
    {
        public const string LoadingSceneName = "LoadingScene";
        public const string MapSceneName = "MapScene";
        private const string MapSceneCeName = "MapSceneCE";

        private readonly GameController _gameController;
        private AsyncOperation _loadOperation;

        public CSceneManager(GameController gameController)
        {
            _gameController = gameController;
        }

        public Scene ActiveScene => SceneManager.GetActiveScene();
        public string NextScene { get; private set; }
        /// <summary>
        /// True when the map was asked for in its collector view.
        /// </summary>
        public bool MapSceneCeViewFlag { get; private set; }
        public string AfterLevelCartoonScene { get; set; }
        public int LevelAfterCartoon { get; set; }

        /// <summary>
        /// openExtras: the main menu opens its extras panel on load.
        /// </summary>
        public void MoveToScene(string sceneName, bool openExtras)
        {
            if (openExtras)
            {
                CMainMenuScene.OpenExtrasOnLoad = true;
            }
            MapSceneCeViewFlag = sceneName == MapSceneCeName;
            NextScene = MapSceneCeViewFlag ? MapSceneName : sceneName;
            _loadOperation = null;
            SceneManager.LoadScene(LoadingSceneName);
        }

        public void ReloadCurrentScene()
        {
            MoveToScene(ActiveScene.name, false);
        }

        /// <summary>
        /// The level the cartoon was played before, else the map.
        /// </summary>
        public string GetAfterCartoonScene()
        {
            if (LevelAfterCartoon <= 0)
            {
                return MapSceneName;
            }
            var levelNumber = LevelAfterCartoon;
            LevelAfterCartoon = 0;
            _gameController.CurrentLevelNumber = levelNumber;
            return LevelSceneName(levelNumber);
        }

        public void LoadLevel(int levelNumber)
        {
            _gameController.CurrentLevelNumber = levelNumber;
            MoveToScene(LevelSceneName(levelNumber), false);
        }

        public void StartLoading()
        {
            _loadOperation = SceneManager.LoadSceneAsync(NextScene);
            _loadOperation.allowSceneActivation = false;
        }

        /// <summary>
        /// 0 to 1; a load waiting for activation stops at 0.9, which counts as full.
        /// </summary>
        public float GetLoadProgress() => _loadOperation == null ? 0f : Mathf.Clamp01(_loadOperation.progress / 0.9f);

        public void ActivateScene()
        {
            _loadOperation.allowSceneActivation = true;
        }

        private static string LevelSceneName(int levelNumber) => "Level" + levelNumber;
    }
}

using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace game
{
    public class CSceneManager
    {
        public Scene ActiveScene => throw new NotImplementedException();
        public string NextScene => throw new NotImplementedException();
        public bool MapSceneCeViewFlag => throw new NotImplementedException();
        public string AfterLevelCartoonScene { get; set; }
        public int LevelAfterCartoon { get; set; }
        public void MoveToScene(string sceneName, bool flag)
        {
            throw new NotImplementedException();
        }
        public void ReloadCurrentScene()
        {
            throw new NotImplementedException();
        }
        public string GetAfterCartoonScene() => throw new NotImplementedException();
        public void LoadLevel(int levelNumber)
        {
            throw new NotImplementedException();
        }
        public void StartLoading()
        {
            throw new NotImplementedException();
        }
        public float GetLoadProgress() => throw new NotImplementedException();
        public void ActivateScene()
        {
            throw new NotImplementedException();
        }
    }
}

using UnityEngine;

namespace game {
    public class CMainMenuScene : MonoBehaviour {
        public static bool OpenExtrasOnLoad;
        
        public Panel ExtrasPanel;
        
        private void Start() {
            if (OpenExtrasOnLoad) {
                OpenExtrasOnLoad = false;
                ExtrasPanel.Open();
            }
        }

        public void QuitGame() {
#if UNITY_STANDALONE
            Application.Quit();
#endif
        }

        public void MoveToMapSceneStandart() {
            MoveToMapScene();
        }
        
        public void MoveToMapScene() {
            GameController.Instance.GetSceneManager().MoveToScene("MapScene", false);
        }
        
        public void MoveToMapSceneCE() {
            GameController.Instance.GetSceneManager().MoveToScene("MapSceneCE", false);
        }
        
        public void MoveToAllCartoonScene() {
            GameController.Instance.GetSceneManager().MoveToScene("AllCartoon", false);
        }
        
        public void MoveToCollectorContentScene() {
            GameController.Instance.GetSceneManager().MoveToScene("CollectorsContent", false);
        }
    }
}

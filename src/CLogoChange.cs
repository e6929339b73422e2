/*
 * Replaces this object's Image sprite with Logos/logo.png from the streaming assets folder when
 * that file exists; otherwise the sprite stays as assigned.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace game {
    public class CLogoChange : MonoBehaviour {
        private void Start() {
            LoadLogoSprite();
        }

        private void LoadLogoSprite() {
            var logoPath = Application.streamingAssetsPath + "/Logos/logo.png";
            if(!File.Exists(logoPath)) { return; }
            GetComponent<Image>().sprite = CommonIncludes.LoadNewSprite(logoPath,100.0f);
        }
    }
}

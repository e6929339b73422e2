/*
 * Data asset holding a preview sprite and two path strings, created from the editor's asset menu.
 */
using UnityEngine;

namespace game
{
    [CreateAssetMenu(fileName = "WallpaperItem", menuName = "WallpaperItem", order = 61)]
    public class WallpaperItem : ScriptableObject
    {
        [SerializeField]
        public Sprite Preview;

        [SerializeField]
        public string Path16X9;

        [SerializeField]
        public string Path5X4;
    }
}

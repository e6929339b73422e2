using System;
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    public class MapButton : MonoBehaviour
    {
        public static Dictionary<MINIGAME_TYPE, string> MiniGameTypeToTransKey => throw new NotImplementedException();
        public LevelStatistics Stats => throw new NotImplementedException();
        public MINIGAME_TYPE MiniGameType => throw new NotImplementedException();
        public int LevelNumber => throw new NotImplementedException();
        public bool IsStandardEdition => throw new NotImplementedException();
        public bool HasPuzzlePart => throw new NotImplementedException();
        public Sprite SelectionSprite => throw new NotImplementedException();
        public string CartoonName => throw new NotImplementedException();
        public string AfterLevelCartoonName => throw new NotImplementedException();
        public void Init(MapSceneController controller)
        {
            throw new NotImplementedException();
        }
        public void Enable()
        {
            throw new NotImplementedException();
        }
        public void Disable()
        {
            throw new NotImplementedException();
        }
    }
}

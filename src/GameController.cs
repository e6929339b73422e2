using System;
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    public class GameController : MonoBehaviour
    {
        public static GameController Instance => throw new NotImplementedException();
        public IPlayerProfile Profile => throw new NotImplementedException();
        public List<AwardInfo> AwardsConfig => throw new NotImplementedException();
        public string ImagesSavePath => throw new NotImplementedException();
        public int CurrentLevelNumber => throw new NotImplementedException();
        public bool IsMapCheats => throw new NotImplementedException();
        public bool IsCollectorMode => throw new NotImplementedException();
        public TextReplaceController GetTextReplaceController() => throw new NotImplementedException();
        public CSceneManager GetSceneManager() => throw new NotImplementedException();
        public CSoundManager GetSoundManager() => throw new NotImplementedException();
        public CAwardsController GetAwardsController() => throw new NotImplementedException();
        public ProfileManager GetProfileManager() => throw new NotImplementedException();
        public CScreenResolutionController GetScreenResolutionController() => throw new NotImplementedException();
        public IEnumerable<string> GetLogosPathes() => throw new NotImplementedException();
    }
}

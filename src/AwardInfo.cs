using System;
using UnityEngine;

namespace game
{
    public class AwardInfo
    {
        public AwardType Name => throw new NotImplementedException();
        public string TranslationKey => throw new NotImplementedException();
        public Sprite AwardSprite => throw new NotImplementedException();
        public AwardCollectableType AwardCollectableType => throw new NotImplementedException();
        public int CollectableAmount => throw new NotImplementedException();
    }
}

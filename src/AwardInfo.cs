using System;
using UnityEngine;

namespace game
{
    /// <summary>
    /// One award of the award list: completed by hand (AwardCollectableType NONE) or once its
    /// counter reaches CollectableAmount.
    /// </summary>
    [Serializable]
    public class AwardInfo
    {
        public AwardType Name { get; set; }
        public string TranslationKey { get; set; }
        public Sprite AwardSprite { get; set; }
        public AwardCollectableType AwardCollectableType { get; set; }
        public int CollectableAmount { get; set; }
    }
}

using UnityEngine;

namespace game
{
    public class SerializableDictionaryBaseVector2ToBubble : RotaryHeart.Lib.SerializableDictionary.SerializableDictionaryBase<Vector2, CCartoonScene.BubbleType>
    {
    }
}

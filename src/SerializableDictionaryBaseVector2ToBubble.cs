/*
 * A concrete serializable dictionary from Vector2 keys to cartoon bubble types.
 */
using System;
using UnityEngine;

namespace game
{
    [Serializable]
    public class SerializableDictionaryBaseVector2ToBubble : RotaryHeart.Lib.SerializableDictionary.SerializableDictionaryBase<Vector2, CCartoonScene.BubbleType>
    {
    }
}

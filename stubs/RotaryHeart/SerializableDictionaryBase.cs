// Stand-in for RotaryHeart's SerializableDictionaryBase (Unity asset store): RotaryHeart.Lib.SerializableDictionary.SerializableDictionaryBase, only the members the game calls.
using System;
using System.Collections.Generic;

namespace RotaryHeart.Lib.SerializableDictionary
{
    /// <summary>The RotaryHeart serializable dictionary: a plain Dictionary here, as nothing is serialized.</summary>
    [Serializable]
    public class SerializableDictionaryBase<TKey, TValue> : Dictionary<TKey, TValue> { }
}

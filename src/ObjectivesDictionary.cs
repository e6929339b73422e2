/*
 * Serializable map from string keys to int values, editable in the inspector.
 */
using System;
using RotaryHeart.Lib.SerializableDictionary;

namespace game
{
    [Serializable]
    public class ObjectivesDictionary : SerializableDictionaryBase<string, int> { }
}

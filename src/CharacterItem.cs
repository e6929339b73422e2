using UnityEngine;

namespace game
{
    /// <summary>
    /// A character of the gallery: its picture and the text keys of its name and description.
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterItem", menuName = "CharacterItem")]
    public class CharacterItem : ScriptableObject
    {
        public Sprite CharacterSprite;
        public string NameKey;
        public string DescKey;
    }
}

using UnityEngine;

namespace game
{
    public class CharacterItem : ScriptableObject
    {
        public Sprite CharacterSprite;
        public string NameKey;
        public string DescKey;
    }
}

using System;

namespace game
{
    /// <summary>
    /// One frame of a cartoon: its text, the animator trigger that shows it, and its bubbles
    /// placed by fractions of the frame.
    /// </summary>
    [Serializable]
    public class CartoonFrame
    {
        public string AnimatorTrigger;
        public string TranslationKey;
        public SerializableDictionaryBaseVector2ToBubble Bubbles = new SerializableDictionaryBaseVector2ToBubble();
    }
}

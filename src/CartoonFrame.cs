namespace game
{
    public class CartoonFrame
    {
        public string AnimatorTrigger;
        public string TranslationKey;
        public SerializableDictionaryBaseVector2ToBubble Bubbles;
    }
}

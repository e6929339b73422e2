namespace game
{
    /// <summary>
    /// While it lasts the character is unseen by enemies (Worker.CanBeScared checks it).
    /// </summary>
    public class InvisibilityEffect : StatusEffect
    {
        public InvisibilityEffect(CharacterController target, float duration)
            : base(target, duration, CharacterController.ParticleEffects.INVISIBLE)
        {
        }
    }
}

namespace game
{
    /// <summary>
    /// While it lasts the character is shielded from enemies (Worker.CanBeScared checks it).
    /// </summary>
    public class ShieldEffect : StatusEffect
    {
        public ShieldEffect(CharacterController target, float duration)
            : base(target, duration, CharacterController.ParticleEffects.SHIELD)
        {
        }
    }
}

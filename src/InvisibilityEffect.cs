namespace game
{
    public class InvisibilityEffect : StatusEffect
    {
    }
}

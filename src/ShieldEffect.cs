namespace game
{
    public class ShieldEffect : StatusEffect
    {
    }
}

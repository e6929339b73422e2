/*
 * Behaviours implementing this are triggered by GameController on numpad Enter when map cheats are
 * on.
 */
namespace CardGame
{
    public interface ICheat
    {
        void NumPadEnterCheat();
    }
}

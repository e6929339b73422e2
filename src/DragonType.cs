/*
 * The two dragon kinds, SMALL and BIG, as plain enum values.
 */
namespace game
{
    public enum DragonType
    {
        SMALL,
        BIG
    }
}

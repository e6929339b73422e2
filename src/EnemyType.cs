/*
 * Nine enemy kinds, declared on one line as plain enum constants.
 */
namespace game
{
    public enum EnemyType { SKELETON, MUMMY, EVIL_SCROLL, BOAR, SUCCUBUS, WOLF, APOLLO_WOLF, SPIRIT, FIRE_SPIRIT }
}

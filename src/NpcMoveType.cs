/*
 * The three movement modes a character can be given: RANDOM, IDLE and PING_PONG.
 */
namespace game
{
    public enum NpcMoveType { RANDOM, IDLE, PING_PONG }
}

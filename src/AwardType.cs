/*
 * Names the awards; apart from PUMPKIN_COACH, each name also appears in AwardCollectableType.
 */
namespace game
{
    public enum AwardType
    {
        PUMPKIN_COACH,
        ROB_X_CARAVANS,
        ESCORT_X_CARAVANS,
        KILL_X_BOARS,
        KILL_X_SUCCUBUS,
        KILL_X_WOLFS,
        KILL_X_GORGONS,
        KILL_X_FIRE_SPIRITS,
        KILL_X_SCROLLS
    }
}

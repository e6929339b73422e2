/*
 * The bonuses a player profile can hold active, as checked by CBonusesController.
 */
namespace game
{
    public enum BonusTypes { WORKER_SPEED, HERO_SPEED, SUCCUBUS_PAUSE }
}

/*
 * Difficulty levels that IPlayerProfile.Difficulty reports: EASY or NORMAL.
 */
namespace game
{
    public enum DIFFICULTY_NAMES { EASY, NORMAL }
}

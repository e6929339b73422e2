/*
 * A puzzle piece's three statuses: NONE, FOUND or LOST.
 */
namespace game
{
    public enum PuzzleStatus { NONE, FOUND, LOST }
}

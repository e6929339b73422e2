using UnityEngine;

namespace game
{
    /// <summary>
    /// A collector puzzle piece; the profile flag of a found piece is the prefix and its level number.
    /// </summary>
    public class PuzzlePieceUI : MonoBehaviour
    {
        public const string PuzzlePiecePrefix = "puzzle_piece_";
    }
}

/*
 * Contract for scareable objects, with a recent-scare flag settable from outside.
 */
namespace game
{
    public interface IScare
    {
        bool WasScaredRecently { get; set; }
        bool ScareMe();
        bool CanBeScared();
    }
}

/*
 * Contract for stunnable objects; the stun takes an InteractableObject prefab.
 */
using Interactable;

namespace game
{
    public interface IStun
    {
        void StunMe(InteractableObject stunPrefab);
        bool CanBeStunned();
    }
}

/*
 * UnityEvent that passes the IEnemy it concerns, as used by CEnemy.OnDefeated.
 */
using UnityEngine;
using UnityEngine.Events;

namespace game
{
    public class EnemyEvent : UnityEvent<IEnemy>
    {
    }
}

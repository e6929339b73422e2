/*
 * Holds a weapon's base damage and attack cooldown. GetDamage scales Damage by the static
 * DamageModifier shared by every weapon, for example 5 × 1.5 = 7.5.
 */
using UnityEngine;

namespace game
{
    public class FightingWeapon : MonoBehaviour
    {
        public static float DamageModifier { get; set; } = 1f;
        public static int BossDamageModifier { get; set; } = 1;
        public float Damage = 5f;
        public float AttackCooldown = 1f;

        public float GetDamage()
        {
            return Damage * DamageModifier;
        }
    }
}

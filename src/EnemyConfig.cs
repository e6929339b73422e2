/*
 * Serializable per-enemy settings edited in the inspector: the targeting worker type and price,
 * base HP, threat and vision spheres, sounds, and spawn and death animation events.
 */
using System;
using UnityEngine;

namespace game
{
    [Serializable]
    public class EnemyConfig
    {
        public EnemyType Type;
        public bool IsImmuneToDamage;
        public E_PEOPLE_TYPE CanBeTargetedBy;
        /// <summary>
        /// Starting HP, and the divisor for the HP bar fill.
        /// </summary>
        public float BaseHp;
        public ResourceList SetTargetPrice;
        /// <summary>
        /// When this is null, the CEnemy scare methods do nothing.
        /// </summary>
        public SphereCollider ThreatZoneCollider;
        public SphereCollider VisionZoneCollider;
        public AudioClip SummonSound;
        public AudioClip DefeatSound;
        public UnityEngine.Events.UnityEvent OnSpawnAnimationStarted = new UnityEngine.Events.UnityEvent();
        public UnityEngine.Events.UnityEvent OnSpawnAnimationFinished = new UnityEngine.Events.UnityEvent();
        public UnityEngine.Events.UnityEvent OnDeathAnimationStarted = new UnityEngine.Events.UnityEvent();
        public UnityEngine.Events.UnityEvent OnDeathAnimationFinished = new UnityEngine.Events.UnityEvent();
    }
}

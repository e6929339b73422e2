using System.Collections;
using UnityEngine;

namespace game
{
    /// <summary>
    /// A timed effect on a character: its particle effect is on from Apply until its time runs out;
    /// a second effect of the same kind adds its duration.
    /// </summary>
    public abstract class StatusEffect
    {
        private readonly CharacterController _target;
        private readonly float _duration;
        private readonly CharacterController.ParticleEffects _particleEffect;
        private float _endTime;

        protected StatusEffect(CharacterController target, float duration, CharacterController.ParticleEffects particleEffect)
        {
            _target = target;
            _duration = duration;
            _particleEffect = particleEffect;
        }

        public bool IsOver => Time.time >= _endTime;

        public void SumEffect(StatusEffect other)
        {
            _endTime += other._duration;
        }

        public void Apply()
        {
            _endTime = Time.time + _duration;
            _target.SetEffectByName(_particleEffect);
            _target.StartCoroutine(WaitForEnd());
        }

        private IEnumerator WaitForEnd()
        {
            while (!IsOver)
            {
                yield return null;
            }

            _target.SetEffectByName(_particleEffect, false);
        }
    }
}

using System;
using System.Collections.Generic;
using RotaryHeart.Lib.SerializableDictionary;
using UnityEngine;
using game;

namespace Interactable
{
    /// <summary>
    /// One state of an interactable: its price, the worker type and time its work takes, and its
    /// reward.
    /// </summary>
    [Serializable]
    public class StateInfo
    {
        public string StateName;
        public StatePrice Price = new StatePrice();

        /// <summary>
        /// The worker type the work needs; E_TIME makes a time state that advances by itself.
        /// </summary>
        public E_PEOPLE_TYPE WorkerType;

        public float WorkTime = 1f;

        /// <summary>
        /// A time state that starts only on ActivateManualTimeState.
        /// </summary>
        public bool ManualStart;

        /// <summary>
        /// The work animation each worker type plays.
        /// </summary>
        public SerializableDictionaryBase<E_PEOPLE_TYPE, string> Animations = new SerializableDictionaryBase<E_PEOPLE_TYPE, string>();

        /// <summary>
        /// Given when the work is done: to the level, or with RewardToBag to the worker's bag.
        /// </summary>
        public ResourceList Reward = new ResourceList();

        public bool RewardToBag;

        /// <summary>
        /// The state that follows; empty means the next one in the list.
        /// </summary>
        public string NextState;

        private float _lastSync = -1f;

        public StateInfo()
        {
            Transition = new StateTransition(this);
        }

        public StateTransition Transition { get; }

        internal bool Started => _lastSync >= 0f;

        public bool IsTimeState() => WorkerType == E_PEOPLE_TYPE.E_TIME;

        public string GetAnimationByWorkerType(E_PEOPLE_TYPE workerType) => Animations.GetValueOrDefault(workerType);

        /// <summary>
        /// Adds the time since the work began or since the last sync, as a share of WorkTime.
        /// </summary>
        public void TriggerAnimationSync()
        {
            float last = _lastSync;
            _lastSync = Time.time;
            if (last >= 0f)
            {
                Transition.AddNormalizedProgress(WorkTime > 0f ? (Time.time - last) / WorkTime : 1f);
            }
        }

        internal void Begin()
        {
            _lastSync = Time.time;
        }

        internal void Restart()
        {
            _lastSync = -1f;
            Transition.ResetProgress();
        }
    }
}

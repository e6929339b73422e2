/*
 * Defines a doe that visits a list of fields in turn. Each field is described by a
 * KireneanDoePointConfig holding its field, blocking object, wait position and spawn position. The
 * doe starts in KireneanDoeMainState and switches to KireneanDoeCapturedState when its
 * interactable finishes all states. CurrentPointIndex selects the config that the main and
 * move-back states read.
 */
using Interactable;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    [Serializable]
    public class KireneanDoePointConfig
    {
        public InteractableObject TargetField;
        public InteractableObject TargetBlockingObject;
        public Transform TargetWaitPosition;
        public Transform TargetSpawnPosition;
    }

    public class KireneanDoe : CharacterController
    {
        public SphereCollider ThreatZoneCollider;

        public List<KireneanDoePointConfig> PointsConfig = new List<KireneanDoePointConfig>();
        [HideInInspector] public InteractableObject InteractableObject;
        [HideInInspector] public int CurrentPointIndex;

        private CUnitController _uc;

        private void Start()
        {
            InteractableObject = GetComponent<InteractableObject>();

            StateMachine.SetState(new KireneanDoeMainState(this));

            InteractableObject.StatesApi.OnAllStatesFinished.AddListener(() =>
            {
                StateMachine.SetState(new KireneanDoeCapturedState(this));
            });
        }

        private void Update()
        {
            // Scaring only happens while the doe is in its main state; in any other state Update
            // returns early.
            if (StateMachine.CurrentState.GetType() != typeof(KireneanDoeMainState))
            {
                return;
            }

            // The zone center is the collider's local center converted to world space.
            // collider.radius is passed as is, without the transform's scale. Every worker in the
            // zone that implements IScare gets ScareMe on each frame.
            SphereCollider collider = ThreatZoneCollider;
            UnitController.GetWorkersInZoneWithInterface<IScare>(collider.transform.TransformPoint(collider.center), collider.radius)
                .ForEach(worker => worker.ScareMe());
        }
    }
}

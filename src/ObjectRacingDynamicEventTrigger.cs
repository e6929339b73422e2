using System.Collections.Generic;
using Interactable;
using UnityEngine;
using UnityEngine.Events;

namespace game
{
    /// <summary>
    /// Fires when any target finishes a transition into StateName and points at that object.
    /// </summary>
    public class ObjectRacingDynamicEventTrigger : GameEventTrigger
    {
        public List<InteractableObject> TargetObjects;
        public string StateName;

        public override void Init()
        {
            foreach (var obj in TargetObjects)
            {
                obj.StatesApi.OnStateTransitionStarted.AddListener(transition =>
                {
                    if (transition.State.StateName == StateName)
                    {
                        transition.OnTransitionFinished.AddListener(data =>
                        {
                            // DynamicObject is set before Trigger, so listeners of
                            // OnTriggerActivated see the finishing object. A later finish
                            // updates the object even though the trigger is already latched.
                            DynamicObject = obj.gameObject;
                            Trigger();
                        });
                    }
                });
            }
        }
    }
}

/*
 * Idles until every interaction state on its InteractableObject has finished. It then walks toward
 * the unit controller's door point and turns invisible and disabled on arrival.
 */
using Interactable;
using UnityEngine;

namespace game
{
    public class CatchableCharacter : CharacterController
    {
        public bool InvertStartRotation = false;
        
        private InteractableObject _interactableObject;

        private void Start()
        {
            _interactableObject = GetComponent<InteractableObject>();
            _interactableObject.StatesApi.OnAllStatesFinished.AddListener(OnAllStatesFinished);
            
            // The two rotations are mirror images of each other; the flag picks which way the
            // model faces.
            StartRotation = InvertStartRotation ?  
                Quaternion.Euler(0f, -90f, 35.7f) :
                Quaternion.Euler(0f, 90f, -35.7f);
            StateMachine.SetState(new EmptyState());
        }
        
        private void OnAllStatesFinished()
        {
            Point point = CLevelController.Instance.GetUnitController().DoorPoint;
            // invisibleOnArrive makes MoveToPointState switch to InvisibleDisabledState once the
            // walk ends.
            StateMachine.SetState(new MoveToPointState(this, point, invisibleOnArrive:true));
        }
    }
}

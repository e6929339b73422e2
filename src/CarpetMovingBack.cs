using System.Collections;

namespace game
{
    /// <summary>
    /// The carpet delivers a carried bag to the base drop point, flies back to its home point and
    /// waits there in EmptyState.
    /// </summary>
    public class CarpetMovingBack : BaseState
    {
        private readonly CarpetWorker _carpet;

        public CarpetMovingBack(CarpetWorker worker)
        {
            _carpet = worker;
        }

        public override IEnumerator Tick()
        {
            if (_carpet.Bag != null)
            {
                var dropPoint = CLevelController.Instance.GetUnitController().BaseResourceDropPoint;
                yield return _carpet.CharacterController.FlyToPoint(dropPoint.Point);
                dropPoint.DropResources(_carpet.Bag);
                _carpet.Bag = null;
            }

            _carpet.BagObject?.SetActive(false);
            yield return _carpet.CharacterController.FlyToPoint(_carpet.HomePoint);
            _carpet.CharacterController.StopMoving();
            _carpet.CharacterController.RotateFace();
            _carpet.ToDefaultState();
        }

        public override void OnStateEnter()
        {
            _carpet.BagObject?.SetActive(_carpet.Bag != null);
        }
    }
}

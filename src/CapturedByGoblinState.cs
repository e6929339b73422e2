using System.Collections;
using UnityEngine;

namespace game
{
    /// <summary>
    /// The kicked worker flies to the goblin base in one second, hides there and is handed to the
    /// base, which keeps it until WorkerFreedFromCaveState.
    /// </summary>
    public class CapturedByGoblinState : BaseState
    {
        private readonly IWorker _worker;
        private readonly GoblinBase _goblinBase;

        public CapturedByGoblinState(IWorker worker, GoblinBase goblinBase)
        {
            _worker = worker;
            _goblinBase = goblinBase;
        }

        public override IEnumerator Tick()
        {
            var fromPos = _worker.transform.position;
            var toPos = _goblinBase.transform.position;
            var elapsedTime = 0f;
            const float flyTimer = 1f;
            while (elapsedTime < flyTimer)
            {
                elapsedTime += Time.deltaTime;
                _worker.CharacterController.SetCurrentPosition(Vector3.Lerp(fromPos, toPos, elapsedTime / flyTimer));
                yield return null;
            }

            _worker.CharacterController.IsVisible = false;
            _goblinBase.AddCapturedWorker(_worker);
        }

        public override void OnStateEnter()
        {
            // A captured worker is out of the pool, so the base can tell when none is left outside.
            CLevelController.Instance.GetUnitController().UnregisterWorker(_worker);
            _worker.CharacterController.StopMoving();
        }
    }
}

/*
 * Fires once the watched building worker controller reports that building work has stopped.
 */
using Interactable;

namespace game
{
    public class BuildingWorkFinishedEventTrigger : GameEventTrigger
    {
        public BuildingWorkerController BuildingWorkerController;

        public override void Init()
        {
            BuildingWorkerController.OnBuildingWorkStopped.AddListener(Trigger);
        }
    }
}

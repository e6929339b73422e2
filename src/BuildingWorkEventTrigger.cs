/*
 * Fires once the watched building worker controller reports that building work has started.
 */
using Interactable;

namespace game
{
    public class BuildingWorkEventTrigger : GameEventTrigger
    {
        public BuildingWorkerController BuildingWorkerController;

        public override void Init()
        {
            BuildingWorkerController.OnBuildingWorkStarted.AddListener(Trigger);
        }
    }
}

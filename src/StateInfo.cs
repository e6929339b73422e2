using System;
using game;

namespace Interactable
{
    public class StateInfo
    {
        public string StateName => throw new NotImplementedException();
        public float WorkTime { get; set; }
        public StatePrice Price => throw new NotImplementedException();
        public StateTransition Transition => throw new NotImplementedException();
        public bool IsTimeState() => throw new NotImplementedException();
        public string GetAnimationByWorkerType(E_PEOPLE_TYPE workerType) => throw new NotImplementedException();
        public void TriggerAnimationSync()
        {
            throw new NotImplementedException();
        }
    }
}

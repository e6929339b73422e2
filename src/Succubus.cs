/*
 * Enemy with SuccubusBehaviorState as its main state. Reset also empties CharmedWorkers, so charms
 * do not carry over.
 */
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    public class Succubus : CEnemy
    {
        public float CharmCastingTime = 10f;
        public List<IWorker> CharmedWorkers = new List<IWorker>();

        public override void GoToMainState()
        {
            StateMachine.SetState(new SuccubusBehaviorState(this));
        }

        public override void Reset()
        {
            base.Reset();
            CharmedWorkers.Clear();
        }
    }
}

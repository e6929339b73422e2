/*
 * Patrolling enemy that also needs the player to hold a special resource, identified by a sprite,
 * before it can be queued. While patrolling it switches to EnemyAnimatedScareState for the first
 * scarable worker in its threat zone. Hovering shows the bubble only when that resource is
 * missing. Clicking needs a free worker of the required type plus the resource before the base
 * price is paid.
 */
using System;
using UnityEngine;
using Object = System.Object;

namespace game
{
    public class LivingScroll : CEnemy
    {
        public Sprite SpecialRequirementsSprite;
        public override void GoToMainState()
        {
            StateMachine.SetState(new EnemyPatrolState(this, PatrolIndex));
        }
        
        protected override void Update()
        {
            if (StateMachine.CurrentState.GetType() != typeof(EnemyPatrolState))
                return;
            // Needs Config.ThreatZoneCollider to be assigned for this enemy.
            var threatZone = Config.ThreatZoneCollider;
            
            var worker = UnitController.GetWorkersInZoneWithInterface<IScare>(
                    threatZone.transform.TransformPoint(threatZone.center),
                    threatZone.radius)
                .Find(w => w.CanBeScared());

            if (worker != null)
                StateMachine.SetState(new EnemyAnimatedScareState(this, worker as IWorker));
        }

        protected override void OnMouseEnterHandler()
        {
            if (!CanBeTarget() || CheckMarker.activeSelf)
            {
                return;
            }

            // The bubble names the missing resource through RequiredRes. Once the player holds it,
            // only the hit circle appears.
            if (!CLevelController.Instance.Resources.ContainsKey(SpecialRequirementsSprite))
            {
                var info = new BubbleInfo("attack_enemy", transform.position, Config.SetTargetPrice,
                    null, new() { Config.CanBeTargetedBy })
                {
                    RequiredRes = new() { SpecialRequirementsSprite },
                    FollowGameObject = gameObject
                };
                CLevelController.Instance.Bubble.ShowBubble(info);
            }

            HitCircle.Show(true);
        }

        protected override void HandleInteraction()
        {
            Debug.Log(!CanBeTarget());
            Debug.Log(CheckMarker.activeSelf);
            Debug.Log(UnitController.GetFreeWorkerByType(Config.CanBeTargetedBy) == null);
            Debug.Log(!CLevelController.Instance.Resources.ContainsKey(SpecialRequirementsSprite));
            // Unlike the base class, this needs a free worker of the required type and the special
            // resource in CLevelController.Instance.Resources.
            if (!CanBeTarget() || CheckMarker.activeSelf ||
                UnitController.GetFreeWorkerByType(Config.CanBeTargetedBy) == null ||
                !CLevelController.Instance.Resources.ContainsKey(SpecialRequirementsSprite))
            {
                return;
            }
            
            if (!Config.SetTargetPrice.IsEmpty() && !CLevelController.Instance.PayPrice(Config.SetTargetPrice))
            {
                return;
            }

            UnitController.AddWorkerTarget(this);
            CheckMarker.SetActive(true);
        }
        
    }
    
}

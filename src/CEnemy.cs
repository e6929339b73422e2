/*
 * Base enemy behavior: it wires mouse input to targeting, tracks hit points, scares nearby workers
 * and moves between states of the character's state machine. Awake gathers components and
 * listeners, builds the marker and HP bar, and turns an optional Graph into patrol points. Start
 * then puts the enemy in EnemySpawnState. A left click pays the configured price and queues the
 * enemy as a worker target, shown by the check marker; a right click refunds the price and
 * unqueues it. When a worker arrives the hero enters FightingState, and damage lowers HP until
 * EnemyDieState. Subclasses replace GoToMainState, Update, the targeting checks and arrival
 * handling.
 */
using System;
using System.Collections.Generic;
using Interactable;
using UnityEngine;
using UnityEngine.Events;

namespace game
{
    [RequireComponent(typeof(CharacterController))]
    public class CEnemy : MonoBehaviour, IEnemy, IWorkerTarget
    {
        [SerializeField]
        private EnemyConfig _config;
        public EnemyConfig Config => _config;

        public EnemyEvent OnDefeated { get; } = new EnemyEvent();
        
        /// <summary>
        /// Backing field. Write through CurrentHp so that the HP bar stays in step.
        /// </summary>
        private float _currentHp;

        protected GameObject CheckMarker;
        protected CProgressBar HpBar;
        protected HitCircle HitCircle;
        protected CUnitController UnitController;
        
        public List<VoidDelegate> CancelInteractionDelegates { get; } = new List<VoidDelegate>();

        public List<Point> PatrolWaypoints { get; set; }
        public EnemySpawnPoint SpawnPoint { get; private set; }
        public bool IsSummoned { get; set; }
        public int PatrolIndex { get; set; }
        public CharacterStateMachine StateMachine => CharacterController.StateMachine;
        public CharacterController CharacterController { get; private set; }
        public Point RoadPoint => CharacterController.CurrentRoadPoint;
        public Vector3 OffsetPoint => CharacterController.CurrentRoadPoint.Position;

        public E_PEOPLE_TYPE RequiredWorkerType => Config.CanBeTargetedBy;
        /// <summary>
        /// The active check marker also serves as the flag that the enemy is queued for a worker,
        /// so the marker and the targeting must be toggled together.
        /// </summary>
        public bool IsWorkTarget => CheckMarker.activeSelf;
        public float CurrentHp
        {
            get => _currentHp;
            private set
            {
                _currentHp = value;
                // Fill is the HP share of BaseHp. For example, 40 of 100 gives 0.4.
                HpBar?.FillPercentAmount(_currentHp / Config.BaseHp);
            }
        }
        

        public IMouseEvents MouseEvents { get; private set; }
        private void Awake()
        {
            CharacterController = GetComponent<CharacterController>();
            UnitController = CLevelController.Instance.GetUnitController();
            MouseEvents = GetComponent<IMouseEvents>();
            HitCircle = GetComponentInChildren<HitCircle>();

            // A left click queues the enemy, a right click cancels, and hovering shows the price
            // bubble and the hit circle.
            MouseEvents.OnMouseLeftDownInteraction.AddListener(HandleInteraction);
            MouseEvents.OnMouseRightDownInteraction.AddListener(CancelInteraction);
            MouseEvents.OnMouseEnterInteraction.AddListener(OnMouseEnterHandler);
            MouseEvents.OnMouseExitInteraction.AddListener(OnMouseExitHandler);


            InitCheckMarker();
            InitHpBar();
            CurrentHp = Config.BaseHp;

            // Each Graph point is moved to world space and snapped to the nearest road point.
            // Spawn later replaces this list with the spawn point's graph.
            Graph graph = GetComponent<Graph>();
            if (graph != null)
            {
                PatrolWaypoints = new List<Point>();
                graph.Points.ForEach(point =>
                    PatrolWaypoints.Add(CWaypoints.Instance.GetNearPoint(transform.TransformPoint(point.Point))));
            }
        }

        private void Start()
        {
            Init();
        }

        protected virtual void Init()
        {
            CharacterController.StateMachine.SetState(new EnemySpawnState(this));
        }

        public void DealDamage(float damage)
        {
            CurrentHp -= damage;
            HpBar?.gameObject.SetActive(true);
            // The state check keeps hits after death from entering EnemyDieState again. Example
            // with BaseHp 100 and 30 per hit: 70, 40, 10, then -20 starts dying, and a fifth hit
            // leaves the state alone.
            if (CurrentHp <= 0 && CharacterController.StateMachine.CurrentState.GetType() != typeof(EnemyDieState))
            {
                HpBar?.gameObject.SetActive(false);
                CharacterController.StateMachine.SetState(new EnemyDieState(this));
            }
        }

        public virtual void GoToMainState()
        {
            CharacterController.StateMachine.SetState(new EnemyPatrolState(this, PatrolIndex));
        }

        public virtual bool CanBeTarget()
        {
            Type type = CharacterController.StateMachine.CurrentState.GetType();
            // Enemies configured for E_TIME are never targetable, and neither are ones that are
            // retreating, fighting or dying.
            return Config.CanBeTargetedBy != E_PEOPLE_TYPE.E_TIME &&
                   type != typeof(EnemyMoveBackState) &&
                   type != typeof(EnemyFightState) &&
                   type != typeof(EnemyDieState);
        }

        /// <summary>
        /// Collects workers that implement T within the vision sphere, measured from the collider's
        /// transform position with its radius, and returns them as IWorker.
        /// </summary>
        public List<IWorker> GetVisibleWorkersWithInterface<T>()
        {
            SphereCollider visibilityZone = Config.VisionZoneCollider;
            return UnitController.GetWorkersInZoneWithInterface<T>(visibilityZone.transform.position,
                visibilityZone.radius).ConvertAll(w => w as IWorker);
        }

        public virtual void OnWorkerArrived(IWorker hero)
        {
            CheckMarker.SetActive(false);
            // If the enemy became untargetable while the hero walked over, the hero goes back to
            // its default state instead of fighting.
            if (CanBeTarget())
            {
                hero.StateMachine.SetState(new FightingState(hero, this));
            }
            else
            {
                Debug.LogError("FIGHT BUG OCCURENCE");
                hero.ToDefaultState();
            }
        }

        public void FightWith(CharacterController characterController)
        {
            CharacterController.StateMachine.SetState(new EnemyFightState(this, characterController));
            CheckMarker.SetActive(false);
        }

        public void Freeze(float freezeTime)
        {
            // Freezing is ignored during a fight and on enemies that have no child named iceblock.
            if (CharacterController.StateMachine.CurrentState.GetType() == typeof(EnemyFightState) ||
                transform.Find("iceblock") == null)
                return;
            CharacterController.StateMachine.SetState(new EnemyFrozenState(this, freezeTime));
        }

        /// <summary>
        /// Puts HP, listeners, visibility, marker, speed and patrol position back to their starting
        /// values.
        /// </summary>
        public virtual void Reset()
        {
            CurrentHp = Config.BaseHp;
            OnDefeated.RemoveAllListeners();
            gameObject.SetActive(true);
            CheckMarker.SetActive(false);
            CharacterController.ResetSpeed();
            PatrolIndex = 0;
        }


        public void Spawn(EnemySpawnPoint spawn)
        {
            SpawnPoint = spawn;
            // Replaces any patrol path that Awake built from a Graph.
            PatrolWaypoints = SpawnPoint.MovingGraphWaypoints;
            CharacterController.SetCurrentPosition(SpawnPoint.SpawnPoint);
            CharacterController.StateMachine.SetState(new EnemySpawnState(this));
        }

        public void MoveBackToSpawnPoint()
        {
            // Does nothing without a spawn point, during a fight, or while the enemy is queued for
            // a worker.
            if (SpawnPoint == null || CharacterController.StateMachine.CurrentState.GetType() == typeof(EnemyFightState) ||
                IsWorkTarget)
            {
                return;
            }

            CharacterController.StateMachine.SetState(new EnemyMoveBackState(this));
        }

        private void OnMouseExitHandler()
        {
            HitCircle.Hide();
            CLevelController.Instance.Bubble.HideBubble();
        }

        protected virtual void OnMouseEnterHandler()
        {
            if (!CanBeTarget() || CheckMarker.activeSelf)
            {
                return;
            }

            // Hero-targeted enemies with no price show only the hit circle. Any price, or any
            // other worker type, adds the bubble.
            if (!Config.SetTargetPrice.IsEmpty() || Config.CanBeTargetedBy != E_PEOPLE_TYPE.E_HERO)
            {
                var info = new BubbleInfo("attack_enemy", transform.position, Config.SetTargetPrice,
                    null, new List<E_PEOPLE_TYPE> { Config.CanBeTargetedBy })
                {
                    FollowGameObject = gameObject
                };
                CLevelController.Instance.Bubble.ShowBubble(info);
            }

            HitCircle.Show(true);
        }

        protected virtual void HandleInteraction()
        {
            // Needs at least one worker of the required type. The marker check stops a second
            // payment for an enemy that is already queued.
            if (!CanBeTarget() || CheckMarker.activeSelf ||
                UnitController.GetWorkerByType(Config.CanBeTargetedBy) == null)
            {
                return;
            }
            
            // A failed payment leaves the enemy unqueued and the marker hidden.
            if (!Config.SetTargetPrice.IsEmpty() && !CLevelController.Instance.PayPrice(Config.SetTargetPrice))
            {
                return;
            }

            UnitController.AddWorkerTarget(this);
            CheckMarker.SetActive(true);
        }

        public void CancelInteraction()
        {
            // An enemy that is already fighting, or is not queued, cannot be cancelled, so no
            // refund is given then.
            if (CharacterController.StateMachine.CurrentState.GetType() == typeof(EnemyFightState) ||
                !IsWorkTarget)
            {
                return;
            }
            
            if (!Config.SetTargetPrice.IsEmpty())
            {
                CLevelController.Instance.AddResources(Config.SetTargetPrice);
            }
            CheckMarker.SetActive(false);
            UnitController.RemoveWorkerTarget(this);
            // The delegates run on a copy, so they can add or remove entries in
            // CancelInteractionDelegates without breaking the loop.
            List<VoidDelegate> delegates = new List<VoidDelegate>(CancelInteractionDelegates);
            delegates.ForEach(d => d.Invoke());
        }

        protected virtual void Update()
        {
            if (CharacterController.IsVisible)
            {
                ScareWorkersAnimated();
            }
        }

        protected void ScareWorkers()
        {
            // Scares every IScare worker in the threat sphere directly, with the sphere center
            // moved to world space. It is skipped when there is no threat zone and in the fight,
            // spawn, die and frozen states.
            if (Config.ThreatZoneCollider != null && CharacterController.StateMachine.CurrentState.GetType() !=
                typeof(EnemyFightState) &&
                CharacterController.StateMachine.CurrentState.GetType() != typeof(EnemySpawnState) &&
                CharacterController.StateMachine.CurrentState.GetType() != typeof(EnemyDieState) &&
                CharacterController.StateMachine.CurrentState.GetType() != typeof(EnemyFrozenState))
            {
                var threatZone = Config.ThreatZoneCollider;
                UnitController.GetWorkersInZoneWithInterface<IScare>(
                        threatZone.transform.TransformPoint(threatZone.center),
                        threatZone.radius)
                    .ForEach(worker => { worker.ScareMe(); });
            }
        }

        private void ScareWorkersAnimated()
        {
            var threatZone = Config.ThreatZoneCollider;
            Type currentState = CharacterController.StateMachine.CurrentState.GetType();
            if (threatZone == null ||
                currentState == typeof(EnemyFightState) ||
                currentState == typeof(EnemySpawnState) ||
                currentState == typeof(EnemyDieState) ||
                currentState == typeof(EnemyFrozenState))
                return;
            // Only workers that can be scared are taken. The first one moves the enemy into
            // EnemyAnimatedScareState with that worker; while that state is current, later workers
            // are scared directly.
            UnitController.GetWorkersInZoneWithInterface<IScare>(
                    threatZone.transform.TransformPoint(threatZone.center),
                    threatZone.radius)
                .FindAll(w => w.CanBeScared())
                .ForEach(worker =>
                {
                    Debug.Log((worker as IWorker).GetGameObject().name);
                    if (CharacterController.StateMachine.CurrentState.GetType() != typeof(EnemyAnimatedScareState))
                        CharacterController.StateMachine.SetState(new EnemyAnimatedScareState(this, worker as IWorker));
                    else
                        worker.ScareMe();
                });
        }
        
        private void InitHpBar()
        {
            // The bar starts full and hidden, and DealDamage shows it on the first hit.
            HpBar = GetComponentInChildren<CProgressBar>();
            if (HpBar != null)
            {
                HpBar.FillPercentAmount(1f);
                HpBar.gameObject.SetActive(false);
            }
        }

        private void InitCheckMarker()
        {
            CheckMarker = transform.Find("CheckMarker")?.gameObject;

            if (CheckMarker == null)
            {
                // With no CheckMarker child, a default marker is created and placed one unit along
                // Vector3.back from the enemy.
                CheckMarker = Instantiate(CLevelController.Instance.DefaultCheckMark, transform);
                CheckMarker.transform.position = transform.position + Vector3.back;
            }

            var markerScale = CheckMarker.transform.localScale;
            // Multiplying local x by the sign of the world x scale cancels a mirrored parent. For
            // example, a lossy x of -1.5 flips local x, so the marker is not shown mirrored.
            markerScale.Scale(new Vector3(Mathf.Sign(CheckMarker.transform.lossyScale.x), 1, 1));
            CheckMarker.transform.localScale = markerScale;
            CheckMarker.SetActive(false);
        }

        GameObject IWorkerTarget.gameObject => gameObject;
    }
}

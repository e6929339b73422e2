using System;
using System.Collections.Generic;
using UnityEngine;
using game;

namespace Interactable
{
    /// <summary>
    /// A clickable map object that runs through its states: a click pays the current state's price
    /// and sends a worker, whose work moves the object on to its next state.
    /// </summary>
    public class InteractableObject : MonoBehaviour, IWorkerTarget
    {
        public List<StateInfo> States = new List<StateInfo>();

        /// <summary>
        /// Hides the object after its last state.
        /// </summary>
        public bool DeactivateOnFinish;

        [SerializeField] private float _dangerWeight;

        private Point _roadPoint;
        private ResourceList _paidPrice;
        private IWorker _worker;
        private WorkerController _controller;

        /// <summary>
        /// The road point nearest the object where it stands now.
        /// </summary>
        public Point RoadPoint
        {
            get
            {
                PlaceOnRoad();
                return _roadPoint;
            }
        }

        public StateInfo CurrentStateData => StatesApi.CurrentStateData;
        public StatesApi StatesApi { get; private set; }
        public HitImage MainImage { get; private set; }
        public IMouseEvents MouseEvents { get; private set; }
        public E_PEOPLE_TYPE RequiredWorkerType => CurrentStateData?.WorkerType ?? E_PEOPLE_TYPE.E_TIME;

        /// <summary>
        /// Above 0 the object's road point is dangerous.
        /// </summary>
        public float DangerWeight
        {
            get => _dangerWeight;
            set
            {
                if (_dangerWeight == value)
                {
                    return;
                }

                _dangerWeight = value;
                PlaceOnRoad();
                CLevelController.Instance.OnRoadDangerChange.Invoke();
            }
        }

        public List<Func<bool>> InteractionAllowedChecks { get; } = new List<Func<bool>>();
        public List<VoidDelegate> HandleInteractionDelegates { get; } = new List<VoidDelegate>();
        public List<VoidDelegate> CancelInteractionDelegates { get; } = new List<VoidDelegate>();

        /// <summary>
        /// Clicked and waiting for its worker; cleared when the worker arrives or on cancel.
        /// </summary>
        internal bool IsWorkTarget { get; set; }

        private bool IsBeingWorked => _worker != null && _worker.CurrentTarget == (IWorkerTarget)this &&
                                      _worker.StateMachine.CurrentState is WorkingState;

        private void Awake()
        {
            StatesApi = new StatesApi(States);
            MouseEvents = GetComponent<IMouseEvents>();
            MainImage = GetComponentInChildren<HitImage>();
            _controller = GetComponent<WorkerController>();
            if (_roadPoint == null)
            {
                PlaceOnRoad();
            }

            MouseEvents.OnMouseLeftDownInteraction.AddListener(HandleInteraction);
            MouseEvents.OnMouseRightDownInteraction.AddListener(CancelInteraction);
            MouseEvents.OnMouseEnterInteraction.AddListener(OnMouseEnterHandler);
            MouseEvents.OnMouseExitInteraction.AddListener(OnMouseExitHandler);
            States.ForEach(s => s.Transition.OnTransitionFinished.AddListener(OnTransitionFinished));
            StatesApi.OnNewCurrentState.AddListener(_ => OnStateChanged());
            StatesApi.OnAllStatesFinished.AddListener(OnStateChanged);
            ResetMe();
        }

        private void OnDestroy()
        {
            _roadPoint?.Objects.Remove(this);
        }

        /// <summary>
        /// Runs the current time state once it has begun.
        /// </summary>
        private void Update()
        {
            StateInfo state = CurrentStateData;
            if (state != null && state.IsTimeState() && state.Started)
            {
                state.TriggerAnimationSync();
            }
        }

        public void CancelInteraction()
        {
            if (!IsWorkTarget)
            {
                return;
            }

            IsWorkTarget = false;
            CLevelController.Instance.AddResources(_paidPrice);
            CLevelController.Instance.GetUnitController().RemoveWorkerTarget(this);
            // A copy is iterated: delegates remove themselves from the list.
            new List<VoidDelegate>(CancelInteractionDelegates).ForEach(d => d());
        }

        public void ResetMe()
        {
            StatesApi.SetState(States.Count > 0 ? States[0] : null);
        }

        public void EnableInteracation()
        {
            MouseEvents.IsInteractionDisabled = false;
        }

        public void DisableInteracation()
        {
            MouseEvents.IsInteractionDisabled = true;
        }

        public void ActivateManualTimeState()
        {
            StateInfo state = CurrentStateData;
            if (state != null && state.IsTimeState() && !state.Started)
            {
                StatesApi.StartTransition();
            }
        }

        /// <summary>
        /// A WorkerController on the object takes the worker; otherwise it works here itself.
        /// </summary>
        public void OnWorkerArrived(IWorker worker)
        {
            StatesApi.StartTransition();
            if (_controller != null)
            {
                _controller.WorkerArrived(worker);
                return;
            }

            IsWorkTarget = false;
            _worker = worker;
            worker.StateMachine.SetState(new WorkingState(worker, this));
        }

        /// <summary>
        /// A click pays the whole price or is refused, with a red flash.
        /// </summary>
        private void HandleInteraction()
        {
            StateInfo state = CurrentStateData;
            bool accepted = state != null && !state.IsTimeState() && !IsWorkTarget && !IsBeingWorked &&
                            InteractionAllowedChecks.TrueForAll(check => check()) &&
                            CLevelController.Instance.PayPrice(state.Price.Resources);
            if (MainImage != null)
            {
                MainImage.OnClickAnimation(accepted);
            }

            if (!accepted)
            {
                return;
            }

            _paidPrice = state.Price.Resources.Copy();
            IsWorkTarget = true;
            new List<VoidDelegate>(HandleInteractionDelegates).ForEach(d => d());
            CLevelController.Instance.GetUnitController().AddWorkerTarget(this);
        }

        private void OnMouseEnterHandler()
        {
            StateInfo state = CurrentStateData;
            if (state == null || state.IsTimeState() || IsWorkTarget)
            {
                return;
            }

            CLevelController.Instance.Bubble.ShowBubble(new BubbleInfo(state.StateName, transform.position,
                state.Price.Resources, state.Reward, new List<E_PEOPLE_TYPE> { state.WorkerType })
            {
                FollowGameObject = gameObject
            });
            if (MainImage != null)
            {
                MainImage.GlowOn(1f);
            }
        }

        private void OnMouseExitHandler()
        {
            CLevelController.Instance.Bubble.HideBubble();
            if (MainImage != null)
            {
                MainImage.GlowOn(0f);
            }
        }

        /// <summary>
        /// Gives the reward, releases the worker, then moves on to the next state.
        /// </summary>
        private void OnTransitionFinished(StateTransition transition)
        {
            StateInfo state = transition.State;
            if (state != CurrentStateData)
            {
                return;
            }

            // Work done by no worker of the level, such as a goblin thief's, gives the level nothing.
            if (!state.Reward.IsEmpty() && !state.RewardToBag && (state.IsTimeState() || IsBeingWorked || _controller != null))
            {
                CLevelController.Instance.AddResources(state.Reward);
                if (MainImage != null)
                {
                    MainImage.GenerateResourcesEffect();
                }
            }

            ReleaseWorkers(state.RewardToBag && !state.Reward.IsEmpty() ? state.Reward : null);
            StatesApi.MoveNext();
            if (CurrentStateData == null && DeactivateOnFinish)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A state set from outside cancels a pending click and sends a working worker off.
        /// </summary>
        private void OnStateChanged()
        {
            CancelInteraction();
            ReleaseWorkers(null);
        }

        /// <summary>
        /// Sends the worker working here, or the controller's workers, off with the bag if any.
        /// </summary>
        private void ReleaseWorkers(ResourceList bag)
        {
            if (_controller != null)
            {
                _controller.ReleaseWorkers(bag);
            }

            if (IsBeingWorked)
            {
                var worker = (AbstractWorker)_worker;
                _worker = null;
                if (bag != null)
                {
                    worker.Bag = bag.Copy();
                }

                worker.StopWorking();
            }

            _worker = null;
        }

        private void PlaceOnRoad()
        {
            _roadPoint?.Objects.Remove(this);
            _roadPoint = CWaypoints.Instance.GetNearPoint(transform.position);
            _roadPoint?.Objects.Add(this);
        }

        GameObject IWorkerTarget.gameObject => gameObject;
    }
}

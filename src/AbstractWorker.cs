/*
 * Provides the shared base for worker characters. Awake caches the required CharacterController,
 * and Start then calls Init, which fills any unset home and idle points and enters
 * AwakeAnimationState. Orders arrive through AddTarget, which picks a moving or chasing state.
 * RemoveTarget and StopWorking clear the target and fall back to ToDefaultState, which each
 * subclass defines. The Bag property keeps the animator's IsBag flag in step with whether the
 * worker carries resources.
 */
using Interactable;
using UnityEngine;

namespace game;

/// <summary>
/// The attribute guarantees the component exists, so the GetComponent call in Awake finds it.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public abstract class AbstractWorker : MonoBehaviour, IWorker
{
	[SerializeField] private WorkerConfig _config;
	private CharacterController _characterController;
	/// <summary>
	/// The hash is computed once and shared by every worker, so setting Bag does no string lookup.
	/// </summary>
	private static readonly int BoolIsBag = Animator.StringToHash("IsBag");
	private ResourceList _bag;
	[SerializeField] private E_PEOPLE_TYPE _workerType;
	/// <summary>
	/// SetSpeedMode copies this value or IdleMoveSpeed into the controller's Speed.
	/// </summary>
	public float RunSpeed = 4f;
	public float IdleMoveSpeed = 0.5f;

	public abstract void ToDefaultState();

	/// <summary>
	/// Setting null clears the animator's IsBag flag, and any non-null list sets it. The setter
	/// uses _characterController, so it only works once Awake has run.
	/// </summary>
	public ResourceList Bag
	{
		get => _bag;
		set
		{
			_bag = value;
			_characterController.Animator.SetBool(BoolIsBag, _bag != null);
		}
	}

	public WorkerConfig Config => _config;

	public E_PEOPLE_TYPE WorkerType
	{
		get => _workerType;
		set => _workerType = value;
	}

	public CharacterController CharacterController => _characterController;
	public CharacterStateMachine StateMachine => _characterController.StateMachine;
	public IWorkerTarget CurrentTarget { get; set; }
	/// <summary>
	/// Home and idle points assigned before Start are kept; SetHomeAndIdlePoints only fills the
	/// ones still null.
	/// </summary>
	public Point HomePoint { get; set; }
	public Point StayIdlePoint { get; set; }

	Transform IWorker.transform => transform;

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	/// <summary>
	/// The check compares exact types, so a state derived from HomeIdleState or IdleState does not
	/// count as free.
	/// </summary>
	public virtual bool IsFree()
	{
		return CharacterController.StateMachine.CurrentState.GetType() == typeof(HomeIdleState) ||
		       CharacterController.StateMachine.CurrentState.GetType() == typeof(IdleState);
	}

	public virtual void AddTarget(IWorkerTarget target)
	{
		CurrentTarget = target;
		// If the road from the current point to the target passes a dangerous point, the
		// interaction is cancelled and the worker does not move.
		if (CharacterController.Waypoints.GetRoadDangerousPoint(CharacterController.CurrentRoadPoint, CurrentTarget.RoadPoint) != null)
		{
			CurrentTarget.CancelInteraction();
		}
		else if (target is InteractableObject)
		{
			CharacterController.StateMachine.SetState(new MovingToWorkState(this, CurrentTarget as InteractableObject));
		}
		else
		{
			CharacterController.StateMachine.SetState(new FollowEnemyState(this, CurrentTarget as IEnemy));
		}
	}

	public void RemoveTarget(IWorkerTarget target)
	{
		// A removal for a target other than the current one is ignored, so a stale removal cannot
		// clear a newer order.
		if (CurrentTarget == null || CurrentTarget != target)
		{
			return;
		}

		CurrentTarget = null;
		// Only a worker still travelling is sent to its default state; one already working keeps its state.
		if (_characterController.StateMachine.CurrentState.GetType() == typeof(MovingToWorkState) ||
		    _characterController.StateMachine.CurrentState.GetType() == typeof(FlyingToWork))
		{
			ToDefaultState();
		}
	}

	public virtual void StopWorking()
	{
		CurrentTarget = null;
		ToDefaultState();
	}

	/// <summary>
	/// Mode values other than RUN and WALK leave the speed unchanged.
	/// </summary>
	public void SetSpeedMode(WorkerSpeedMode mode)
	{
		switch (mode)
		{
			case WorkerSpeedMode.RUN:
				_characterController.Speed = RunSpeed;
				break;
			case WorkerSpeedMode.WALK:
				_characterController.Speed = IdleMoveSpeed;
				break;
		}
	}

	/// <summary>
	/// CarpetWorker overrides this without calling it, so the home point logic and the awake
	/// animation below apply only to the other workers.
	/// </summary>
	protected virtual void Init()
	{
		SetHomeAndIdlePoints();
		_characterController.StateMachine.SetState(new AwakeAnimationState(this));
	}

	/// <summary>
	/// Awake runs before Start, so the controller is cached before Init or the Bag setter use it.
	/// </summary>
	private void Awake()
	{
		_characterController = GetComponent<CharacterController>();
	}

	private void Start()
	{
		Init();
	}

	private void SetHomeAndIdlePoints()
	{
		if (StayIdlePoint == null)
		{
			StayIdlePoint = CharacterController.CurrentRoadPoint;
		}

		switch (WorkerType)
		{
			// For these types, home is the road point the unit starts on. Every other type uses
			// the unit controller's door point.
			case E_PEOPLE_TYPE.E_MERCENARY or E_PEOPLE_TYPE.E_DOG or E_PEOPLE_TYPE.E_MILITIA or E_PEOPLE_TYPE.E_RAVEN:
				if (HomePoint == null)
				{
					HomePoint = CharacterController.CurrentRoadPoint;
				}

				break;
			default:
				if (HomePoint == null)
				{
					HomePoint = CLevelController.Instance.GetUnitController().DoorPoint;
				}

				break;
		}
	}
}

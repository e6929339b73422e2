/*
 * Base controller for moving characters. Awake caches the "image" model transform, animator,
 * collider, state machine, waypoints and renderers, and applies the level's speed bonus. States
 * yield on its movement coroutines. MoveToPoint, Follow and FollowTargetAtDistance ask the
 * waypoint graph for a path, store it in _road and walk it with MoveTo. MoveStraightToPoint and
 * FlyToPoint lerp directly to a position instead. Effective speed is the base speed adjusted by
 * percent buffs and debuffs, and it is pushed to the animator. Effect flags are remembered so that
 * particles come back when the character becomes visible again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace game
{
    [RequireComponent(typeof(CharacterStateMachine))]
    public class CharacterController : MonoBehaviour
    {
        /// <summary>
        /// These are the child object names SetParticleEffect looks up for each effect.
        /// </summary>
        public static Dictionary<ParticleEffects, string> EffectToGameObjectName =
            new Dictionary<ParticleEffects, string>()
            {
                { ParticleEffects.INVISIBLE, "invisible_particle" },
                { ParticleEffects.SHIELD, "shield" },
                { ParticleEffects.SCARED, "scary_particle" },
                { ParticleEffects.IN_LOVE, "inlove_particle" },
                { ParticleEffects.SLOW, "slow_particle" },
                { ParticleEffects.FAST, "fast_particle" },
                { ParticleEffects.TELEPORT, "teleport_particle" },
            };

        
        /// <summary>
        /// Animator parameter and state ids are hashed once and shared by all characters.
        /// </summary>
        public static readonly int FloatSpeed = Animator.StringToHash("Speed");
        public static readonly int StartMoving = Animator.StringToHash("StartMoving");
        public static readonly int Idle = Animator.StringToHash("idle");
        public static readonly int ResetTrigger = Animator.StringToHash("Reset");

        public bool SetZOnAwake = true;

        [FormerlySerializedAs("startMovingSpeed")] [SerializeField] 
        private float _speed = 4f;
        
        public CharacterStateMachine StateMachine { get; private set; }
        public Point CurrentRoadPoint { get; private set; }

        /// <summary>
        /// Reassigning Speed to the stored base re-sends the new effective value to the animator.
        /// Buff and debuff both rely on this.
        /// </summary>
        public float SpeedPercentBuff
        {
            get => _speedPercentBuff;
            set
            {
                _speedPercentBuff = value;
                Speed = _speed;
            }
        }

        public float SpeedPercentDebuff
        {
            get => _speedPercentDebuff;
            set
            {
                _speedPercentDebuff = value;
                Speed = _speed;
            }
        }
        public float Speed
        {
            // The getter returns the effective speed. With base 4, buff 25 and debuff 10, it is 4
            // * (1 + 15/100) = 4.6. The setter stores the base value.
            get => _speed * (1f + (SpeedPercentBuff - SpeedPercentDebuff) / 100f);
            set
            {
                _speed = value;
                Animator.SetFloat(FloatSpeed, Speed);
            } 
        }
        
        public Animator Animator { get; private set; }
        public UnityEvent AnimationSyncEvent { get; private set; }
        public CWaypoints Waypoints { get; private set; }
        
        [HideInInspector]
        public SphereCollider Collider;

        /// <summary>
        /// This is the base speed recorded in Awake; ResetSpeed restores it.
        /// </summary>
        private float _initialSpeed;
        private float _speedPercentBuff;
        private float _speedPercentDebuff;
        protected CUnitController UnitController;

        private Transform _modelTransform;
        private List<Point> _road = new List<Point>();
        private int _currentRoadIndex;
        private AnimationHelper _animationHelper;
        /// <summary>
        /// The model's base rotation. SetDirection multiplies the facing by it, and subclasses
        /// overwrite it in Start.
        /// </summary>
        protected Quaternion StartRotation;
        
        private bool _isVisible = true;
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                SetVisible(_isVisible);
            }
        }

        /// <summary>
        /// Records the wanted on/off state of each effect regardless of visibility.
        /// SetVisible(true) uses it to reactivate the particles that should be on.
        /// </summary>
        private readonly Dictionary<ParticleEffects, bool> _particleEffectsStatuses = new Dictionary<ParticleEffects, bool>
        {
            { ParticleEffects.INVISIBLE, false },
            { ParticleEffects.SHIELD, false },
            { ParticleEffects.SCARED, false },
            { ParticleEffects.IN_LOVE, false },
            { ParticleEffects.SLOW, false },
            { ParticleEffects.FAST, false },
            { ParticleEffects.TELEPORT, false },
        };

        /// <summary>
        /// GetComponentsInChildren is called with true, so renderers on inactive children are
        /// included as well.
        /// </summary>
        private readonly List<Renderer> _allRenderers = new List<Renderer>();
        private readonly List<StatusEffect> _effects = new List<StatusEffect>();
        
        /// <summary>
        /// An effect of this type that has already finished does not count.
        /// </summary>
        public bool HasActiveEffect(Type effectType)
        {
            return _effects.Find(e => e.GetType() == effectType && !e.IsOver) != null;
        }

        public void ApplyEffect(StatusEffect effect)
        {
            // At most one effect per concrete type is kept. A running one absorbs the new one
            // through SumEffect, while an expired one is removed and the new effect is added and
            // applied.
            StatusEffect found = _effects.Find(e => e.GetType() == effect.GetType());
            if (found != null && !found.IsOver)
            {
                found.SumEffect(effect);
                return;
            }
            
            if (found != null)
            {
                _effects.Remove(found);
            }
            
            _effects.Add(effect);
            effect.Apply();
        }
        
        public void PlayAnimation(string animationName)
        {
            // If layer 0 has no state with that name, a warning is logged and the idle state is
            // played instead.
            if (!Animator.HasState(0, Animator.StringToHash(animationName)))
            {
                Debug.LogWarning($"Animation {animationName} does not exists for worker {gameObject.name}");
                Animator.Play(CharacterController.Idle);
            }
            else
            {
                Animator.Play(animationName);
            }
        }

        public void SetMoveToPointState(Transform transform)
        {
            // The parameter hides the component's own transform. The destination is the waypoint
            // nearest to the given transform.
            Point point = CWaypoints.Instance.GetNearPoint(transform.position);
            StateMachine.SetState(new MoveToPointState(this, point));
        }
        
        public void SetZPos()
        {
            var pos = transform.position;
            // Depth is derived from height as z = y * PlaneAngle, so z always follows the y
            // position.
            pos.z = pos.y * CommonIncludes.PlaneAngle;
            transform.position = pos;
        }

        public void SetCurrentPosition(Vector3 pos)
        {
            pos.z = pos.y * CommonIncludes.PlaneAngle;
            transform.position = pos;
            // After the jump, the road point is snapped to the nearest waypoint so that later
            // paths start from here.
            CurrentRoadPoint = Waypoints.GetNearPoint(transform.position);
        }
        
        public void ResetSpeed()
        {
            Speed = _initialSpeed;
        }
        
        public IEnumerator FollowTarget(CharacterController target)
        {
            // The reach check in Follow needs both colliders' radii, so the coroutine ends at once
            // if either collider is missing.
            if (Collider == null || target.Collider == null)
            {
                Debug.LogError("CMovingCharacter::FollowTarget - one of moving characters missing collider component.");
                yield break;
            }

            yield return Follow(target);
        }

        public IEnumerator FollowTargetAtDistance(CharacterController target, bool customMoveAnimation = false)
        {
            if (!customMoveAnimation)
            {
                PrepareMovement();
            }
            while (true)
            {
                // The path toward the target's model is recomputed each step, and only its first
                // leg is walked, so the character keeps tracking a moving target. The loop never
                // ends by itself; the caller has to stop the coroutine. While the path has one
                // point or none, it just waits a frame.
                _road = Waypoints.GetPath(transform.position, target._modelTransform.position);
                if (_road.Count > 1)
                {
                    _road = _road.GetRange(0, 2);
                    yield return MoveTo();
                }
                else
                {
                    yield return null;
                }
            }
        }

        public IEnumerator MoveToPoint(Point to, bool considerDanger = true)
        {
            _road = Waypoints.GetPath(transform.position, to);
            if (_road.Count == 0)
                yield break;

            if (considerDanger)
            {
                // With considerDanger, the last path point is dropped, so the character stops one
                // waypoint short. For a path A, B, C it walks A to B. A two-point path leaves
                // nothing to walk.
                int dangerIndex = _road.Count - 1;
                _road.RemoveAt(dangerIndex);
            }
            
            PrepareMovement();
            yield return MoveTo();
        }

        public IEnumerator FlyToPoint(Point targetPos)
        {
            // The road point is updated only after the whole flight has finished.
            yield return FlyToPoint(targetPos.Position);
            CurrentRoadPoint = targetPos;
        }
        
        public IEnumerator FlyToPoint(Vector3 targetPos)
        {
            // Waiting one frame lets start_fly become the current state. The following loop then
            // waits until the clip has played once before the character moves.
            Animator.Play("start_fly");
            yield return null;
            while (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
                yield return null;

            yield return MoveStraightToPoint(targetPos, parabolic:true);

            Animator.Play("stop_fly");
            yield return null;
            while (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
                yield return null;
        }

        public IEnumerator MoveStraightToPoint(Point to)
        {
            yield return MoveStraightToPoint(to.Position);
        }
        
        public IEnumerator MoveStraightToPoint(Vector3 to, bool parabolic = false)
        {
            // Movement begins one frame after the coroutine starts.
            yield return null;
            var timeSpent = 0f;
            SetDirection(to);
            Vector3 distanceVector = to - transform.position;
            // Distance is measured in the xy plane only, and z is recomputed every frame by
            // SetZPos. For example, 6 units at Speed 4 takes 1.5 s.
            var distance = ((Vector2) distanceVector).magnitude;
            if (distance <= float.Epsilon)
                yield break;
            var theoreticalMoveTime = distance / Speed;
            var startPos = transform.position;
            while (timeSpent < theoreticalMoveTime)
            {
                transform.position = Vector3.Lerp(startPos, to, timeSpent/theoreticalMoveTime);
                timeSpent += Time.deltaTime;
                SetZPos();
                if (parabolic)
                {
                    // With t the elapsed fraction, the coefficient is d * t * (t - 1). It is 0 at
                    // both ends and -d/4 halfway. Subtracting it lifts the character along the
                    // model's up axis, for example by 2 units at the midpoint when d is 8, giving
                    // an arc.
                    float parabolicCoeff = distanceVector.magnitude * (timeSpent / theoreticalMoveTime) * (timeSpent / theoreticalMoveTime - 1 );
                    transform.position -= parabolicCoeff * _modelTransform.up;
                }
                yield return null;
            }
            // The last lerp fraction stays below 1, so the position is snapped exactly onto the
            // target.
            transform.position = to;
            SetZPos();
        }

        public void RotateFace()
        {
            // Aims at the character's position minus PlaneForwardDirection and turns instantly,
            // which gives a fixed facing.
            SetDirection(transform.position - CommonIncludes.PlaneForwardDirection, true);
        }

        public void SetDirection(Vector3 pNextPosition, bool immediately = false)
        {
            // The direction is taken in the xy plane from the model's position. If the result is
            // NaN, the current rotation is kept.
            var direction = (Vector2) (pNextPosition - _modelTransform.position);
            if (float.IsNaN(direction.x) || float.IsNaN(direction.y))
            {
                return;
            }

            if (immediately)
            {
                _modelTransform.rotation = StartRotation * CommonIncludes.DirectionByVector2(direction);
            }
            else
            {
                // Non-immediate turns are blended over 0.2 s by SmoothRotation.
                StartCoroutine(SmoothRotation(_modelTransform.rotation, StartRotation * CommonIncludes.DirectionByVector2(direction)));
            }
        }

        public void SetEffectByName(ParticleEffects type, bool b = true)
        {
            // The flag is stored first, so a later SetVisible(true) restores this effect.
            _particleEffectsStatuses[type]= b;
            SetParticleEffect(type, b);
        }

        public virtual void StopMoving()
        {
            // An animator trigger stays set until it is consumed. Clearing StartMoving keeps a
            // pending start from moving the character out of idle.
            Animator.ResetTrigger(StartMoving);
            Animator.Play(Idle);
        }

        private IEnumerator SmoothRotation(Quaternion fromRot, Quaternion toRot)
        {
            float elapsedTime = 0f;
            while (elapsedTime < 0.2f)
            {
                elapsedTime += Time.deltaTime;
                // Quaternion.Lerp clamps t to 1, so the last frame ends exactly on toRot.
                _modelTransform.rotation = Quaternion.Lerp(fromRot, toRot, elapsedTime / 0.2f);
                yield return null;
            }
        }

        private void SetVisible(bool b)
        {
            // Hiding disables every renderer, particle renderers included. Showing re-enables them
            // all and reactivates the particle children whose flag is set.
            _allRenderers.ForEach(r => r.enabled = b);

            if (b)
            {
                foreach (var key in _particleEffectsStatuses.Keys)
                {
                    if (_particleEffectsStatuses[key])
                    {
                        SetParticleEffect(key, true);
                    }
                }
            }
        }

        private void SetParticleEffect(ParticleEffects type, bool isOn)
        {
            var particle = transform.Find(EffectToGameObjectName[type]);
            // If no child has that name, the call does nothing.
            particle?.gameObject.SetActive(isOn);
        }

        private IEnumerator Follow(CharacterController target)
        {
            PrepareMovement();

            Func<bool> targetReachedCheck = () =>
            {
                // Squared xy distance is compared with the squared radius sum. With radii 0.5 and
                // 0.7, contact happens at a distance of 1.2 or less (1.44 squared).
                float distance = ((Vector2) target.transform.position - (Vector2) transform.position).sqrMagnitude;
                float colliderSum = Mathf.Pow(Collider.radius + target.Collider.radius, 2);
                return distance <= colliderSum;
            };
            
            while (true)
            {
                if (targetReachedCheck.Invoke())
                {
                    yield break;
                }
                _road = Waypoints.GetPath(transform.position, target._modelTransform.position);
                // keep only first two nodes, following BEHIND target, and then check again!
                if (_road.Count > 1)
                {
                    _road = _road.GetRange(0, 2);
                }
                // The reach check is handed to MoveTo so that it can stop mid-leg as soon as the
                // characters touch.
                yield return MoveTo(targetReachedCheck);
            }
        }
        
        /// <summary>
        /// Walks _road from index 0, lerping each leg at Speed. Time left over from one leg carries
        /// into the next. For example, a 1.0 s leg that ends at timeSpent 1.03 starts the next leg
        /// at 0.03.
        /// </summary>
        private IEnumerator MoveTo(Func<bool> cancelFunction = null)
        {
            yield return null;
            _currentRoadIndex = 0;
            var timeSpent = 0f;
            while (_currentRoadIndex < _road.Count - 1)
            {
                Point nextPoint = GetNextTarget();
                // When two consecutive points are both portal points, the character teleports
                // instead of walking. It stops, faces forward, shows the teleport particle for 1
                // s, jumps after 0.5 s, waits another 0.5 s and then restarts the move animation.
                if (nextPoint.Property == "portal_point" && CurrentRoadPoint.Property == "portal_point")
                {
                    StopMoving();
                    RotateFace();
                    SetParticleEffect(ParticleEffects.TELEPORT, true);
                    GameController.Instance.GetSoundManager().PlayOneShotSound("teleport");
                    this.ExecAfterDelay(() => SetParticleEffect(ParticleEffects.TELEPORT, false), 1f);
                    yield return new WaitForSeconds(0.5f);
                    transform.position = nextPoint.Position;
                    yield return new WaitForSeconds(0.5f);
                    
                    PrepareMovement();
                }
                else
                {
                    Vector3 nextTarget = nextPoint.Position;
                    SetDirection(nextTarget);
                    var distanceVector = nextTarget - transform.position;
                    var distance = distanceVector.magnitude;
                    // A zero-length leg is skipped. GetNextTarget has already advanced the index,
                    // so the loop still moves on.
                    if (distance <= float.Epsilon)
                        continue;
                    var theoreticalMoveTime = distance / Speed;
                    var startPos = transform.position;
                    while (timeSpent < theoreticalMoveTime)
                    {
                        transform.position = Vector3.Lerp(startPos, nextTarget, timeSpent / theoreticalMoveTime);
                        timeSpent += Time.deltaTime;
                        // The cancel check runs each frame. When it fires, the coroutine ends
                        // without setting the final road point below.
                        if ((!(cancelFunction is null)) && cancelFunction())
                            yield break;
                        yield return null;
                    }

                    transform.position = nextTarget;
                    // Subtracting the leg's time carries the surplus into the next leg.
                    timeSpent -= theoreticalMoveTime;
                }
            }
            // The point reached last becomes the current one, so checks made on arrival see where the character is.
            if (_road.Count > 0) CurrentRoadPoint = _road[_road.Count - 1];
        }

        /// <summary>
        /// The order of steps matters here. The model transform must be found before StartRotation
        /// is read from it, and the Animator before the Speed setter writes to it. A positive bonus
        /// adds to the buff and a negative one adds its size to the debuff. A bonus of -20 on base
        /// 4 gives 4 * 0.8 = 3.2.
        /// </summary>
        protected void Awake()
        {
            _modelTransform = transform.Find("image");
            Animator = GetComponentInChildren<Animator>();
            _animationHelper = GetComponentInChildren<AnimationHelper>();
            AnimationSyncEvent = _animationHelper != null ? _animationHelper.AnimationSync : new UnityEvent();
            Collider = GetComponent<SphereCollider>();
            StateMachine = GetComponent<CharacterStateMachine>();
            Waypoints = CWaypoints.Instance;
            UnitController = CLevelController.Instance.GetUnitController();
            StartRotation = _modelTransform.rotation;
            _allRenderers.AddRange(GetComponentsInChildren<Renderer>(true));
            CurrentRoadPoint = Waypoints.GetNearPoint(transform.position);
            
            Speed = _speed;
            // Buffs and debuffs only re-assign the same base, so _initialSpeed holds the unbuffed
            // value.
            _initialSpeed = _speed;
            
            float bonus = CLevelController.Instance.BonusesController.GetCharacterSpeedBonus(this);
            
            if (bonus > 0)
            {
                SpeedPercentBuff += bonus;
            }
            else if (bonus < 0)
            {
                SpeedPercentDebuff += -bonus;
            }
            
            if (SetZOnAwake)
            {
                SetZPos();
            }
        }

        private void PrepareMovement()
        {
            // The start triggers are set only when the current state is not tagged "Move". Calling
            // this while already walking does not restart the clip.
            if (!Animator.GetCurrentAnimatorStateInfo(0).IsTag("Move"))
            {
                Animator.SetTrigger(ResetTrigger);
                Animator.SetTrigger(StartMoving);
            }
        }

        /// <summary>
        /// Marks the current index as the road point, then advances it and returns the next point.
        /// MoveTo only calls it while the index is below Count - 1.
        /// </summary>
        private Point GetNextTarget()
        {
            CurrentRoadPoint = _road[_currentRoadIndex];
            _currentRoadIndex++;
            var nextPoint = _road[_currentRoadIndex];
            return nextPoint;
        }

        /// <summary>
        /// Each value needs an entry in both EffectToGameObjectName and _particleEffectsStatuses.
        /// Otherwise SetEffectByName throws KeyNotFoundException.
        /// </summary>
        public enum ParticleEffects
        {
            INVISIBLE,
            SHIELD,
            SCARED,
            IN_LOVE,
            SLOW,
            FAST,
            TELEPORT,
        }
    }
}

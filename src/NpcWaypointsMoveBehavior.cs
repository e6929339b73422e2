/*
 * Runs an endless walk for a non-player character over a list of road points. NpcMoveSettings
 * choose the traversal mode, the pause after each stop and optional idle animations. IDLE mode
 * hands over to StandIdleState at once. PING_PONG walks back and forth, and RANDOM walks the list
 * in order and wraps to the start. After each arrival the character stops, waits PauseTimer
 * seconds and may play one idle animation.
 */
using System.Collections;
using System.Collections.Generic;
using RotaryHeart.Lib.SerializableDictionary;
using UnityEngine;

namespace game
{
    /// <summary>
    /// A concrete, non-generic subclass, so the serializable dictionary can be used as a field
    /// type.
    /// </summary>
    [System.Serializable]
    public class StringToFloatDict : SerializableDictionaryBase<string, float>
    {
        
    }
    
    [System.Serializable]
    public class NpcMoveSettings
    {
        public NpcMoveType MoveType = NpcMoveType.RANDOM;
        public float PauseTimer = 3;
        /// <summary>
        /// Maps animation names to chances from 0 to 1. The entries are tried in enumeration order
        /// after each pause.
        /// </summary>
        public StringToFloatDict PossibleIdleAnim = new StringToFloatDict();
    }
    
    public class NpcWaypointsMoveBehavior : BaseState
    {
        private readonly CharacterController _characterController;
        private readonly List<Point> _movePoints;
        private readonly NpcMoveSettings _moveSettings;
        /// <summary>
        /// Index of the point being walked to next; _inverseMoveDirection decides whether it counts
        /// down.
        /// </summary>
        private int _currentMoveIndex;
        private bool _inverseMoveDirection;

        public NpcWaypointsMoveBehavior(CharacterController characterController, List<Point> waypoints, NpcMoveSettings moveSettings)
        {
            this._characterController = characterController;
            this._movePoints = waypoints;
            this._moveSettings = moveSettings;
        }

        public override IEnumerator Tick()
        {
            if (_moveSettings.MoveType == NpcMoveType.IDLE)
            {
                _characterController.StateMachine.SetState(new StandIdleState(this._characterController));
                yield break;
            }
            // The loop has no exit of its own; it runs until the coroutine is stopped from
            // outside.
            while (true)
            {
                yield return _characterController.MoveToPoint(_movePoints[_currentMoveIndex], true);
                
                if (_inverseMoveDirection)
                {
                    _currentMoveIndex--;
                }
                else
                {
                    _currentMoveIndex++;
                }
                
                // Ping-pong turns at either end. Example with 3 points: 0,1,2 then back to 1 and
                // 0; at the top end the index goes up to 3, is pulled back to 1 and the direction
                // flips.
                if (_moveSettings.MoveType == NpcMoveType.PING_PONG)
                {
                    if (_currentMoveIndex >= _movePoints.Count)
                    {
                        _inverseMoveDirection = !_inverseMoveDirection;
                        _currentMoveIndex -= 2;
                    }

                    if (_currentMoveIndex == 0)
                    {
                        _inverseMoveDirection = !_inverseMoveDirection;
                    }
                }
                else if (_moveSettings.MoveType == NpcMoveType.RANDOM)
                {
                    // RANDOM wraps back to index 0 after the last point, giving 0, 1, 2, 0, 1, 2
                    // for three points.
                    if (_currentMoveIndex >= _movePoints.Count)
                    {
                        _currentMoveIndex = 0;
                    }
                }

                // The character stops before the pause, so it does not stay in motion while
                // waiting.
                _characterController.StopMoving();

                yield return new WaitForSeconds(_moveSettings.PauseTimer);

                // Each entry gets its own roll. The first animation whose roll is at most its
                // value plays to its end, and the rest are skipped. With {a: 0.5, b: 1}, a plays
                // about half the time and b plays otherwise. Random.Range with float bounds can
                // return 1, so a value of 1 always plays.
                if (_moveSettings.PossibleIdleAnim.Count > 0)
                {
                        foreach (KeyValuePair<string, float> keyValuePair in _moveSettings.PossibleIdleAnim)
                        {
                            if (Random.Range(0, 1f) <= keyValuePair.Value)
                            {
                                string idleAnimation = keyValuePair.Key;
                                _characterController.Animator.Play(idleAnimation);
                                // One frame passes so the Animator has switched to the idle
                                // animation before normalizedTime is polled until it reaches 1.
                                yield return null;
                                while (_characterController.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
                                {
                                    yield return null;
                                }
                                break;
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Stops any movement left over from the previous state before the walk begins.
        /// </summary>
        public override void OnStateEnter()
        {
            _characterController.StopMoving();
        }
    }
}

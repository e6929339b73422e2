/*
 * Handles a frightened worker, which must implement IScare. On entry it stops the worker, switches
 * to run speed, turns on the scared effect and animator flag, marks the worker as recently scared
 * and plays a sound. Tick flees along the path home for about ScaredTime seconds, then stops and
 * returns to the default state. Exit turns off the animation and the effect. IdleState later reads
 * the scared flag and sends any bag to the base drop point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace game;

public class ScaredState : BaseState
{
	private static readonly int IsScared = Animator.StringToHash("IsScared");
	/// <summary>
	/// Measured in seconds of Time.timeSinceLevelLoad.
	/// </summary>
	private const float ScaredTime = 1.0f;
	private float _timePassed;
	private readonly IWorker _worker;

	public ScaredState(IWorker worker)
	{
		_worker = worker;
	}

	public override IEnumerator Tick()
	{
		yield return null;
		var roadToHome = CWaypoints.Instance.GetPath(_worker.transform.position, _worker.HomePoint);
		var i = 0;
		float endTime = Time.timeSinceLevelLoad + ScaredTime;
		// The deadline is checked only between path points, so a move started just before it runs
		// to the end. For example, a flight starting at 10.0 has 11.0 as its deadline. A move
		// begun at 10.8 still finishes, perhaps at 11.4.
		while (Time.timeSinceLevelLoad < endTime && i < roadToHome.Count)
		{
			yield return _worker.CharacterController.MoveToPoint(roadToHome[i++], false);
		}

		_worker.CharacterController.StopMoving();
		// An empty path skips the loop, and the worker stops and returns to its default state
		// straight away.
		_worker.ToDefaultState();
	}

	public override void OnStateEnter()
	{
		_worker.CharacterController.StopMoving();
		_worker.SetSpeedMode(WorkerSpeedMode.RUN);
		_worker.CharacterController.SetEffectByName(CharacterController.ParticleEffects.SCARED);
		_worker.CharacterController.Animator.SetBool(IsScared, true);
		((IScare)_worker).WasScaredRecently = true;
		GameController.Instance.GetSoundManager().PlayOneShotSound("worker_scared");
	}

	public override void OnStateExit()
	{
		_worker.CharacterController.Animator.SetBool(IsScared, false);
		_worker.CharacterController.SetEffectByName(CharacterController.ParticleEffects.SCARED, false);
	}
}

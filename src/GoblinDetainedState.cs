/*
 * Holds a goblin or a goblin thief in a standoff with a hero. Each constructor fills only its own
 * goblin field, and Tick works with whichever one is set. Both characters stop; after one frame
 * they face each other and play "attack". After the goblin's detention time, a goblin goes to its
 * main state, while a thief flees through GoblinThiefPanicState. Leaving the state sends the hero
 * to its default state.
 */
using System.Collections;
using UnityEngine;

namespace game
{
	public class GoblinDetainedState : BaseState
	{
		private readonly Goblin _goblin;
	    private readonly GoblinThief _goblinThief;
		private readonly IWorker _hero;

	    public GoblinDetainedState(Goblin goblin, IWorker hero)
		{
			_goblin = goblin;
			_hero = hero;
	    }

	    public GoblinDetainedState(GoblinThief goblinThief, IWorker hero)
	    {
			_goblinThief = goblinThief;
			_hero = hero;
	    }

	    public override IEnumerator Tick()
		{
			IEnemy enemy;

			if (_goblin != null)
			{
				enemy = _goblin;
			}
			else
			{
				enemy = _goblinThief;
			}
			
			enemy.CharacterController.StopMoving();
	        _hero.CharacterController.StopMoving();
			
	        yield return null;
	        
	        enemy.CharacterController.SetDirection(_hero.transform.position, false);
	        enemy.CharacterController.Animator.Play("attack");
	        
			_hero.CharacterController.SetDirection(enemy.CharacterController.transform.position, false);
	        _hero.CharacterController.Animator.Play("attack");

			// Reads DetentionTime from whichever goblin the constructor received.
			var detentionTime = _goblin != null ? _goblin.DetentionTime : _goblinThief.DetentionTime;

			yield return new WaitForSeconds(detentionTime);
			
			if (_goblin != null)
			{
				_goblin.GoToMainState();
			}
			else
			{
				_goblinThief.StateMachine.SetState(new GoblinThiefPanicState(_goblinThief));
			}
		}

	    public override void OnStateExit()
	    {
		    _hero.ToDefaultState();
	    }
	}

}

/*
 * A hero worker whose default state is IdleState.
 */
namespace game;

public class BaseHero : AbstractWorker
{
	public override void ToDefaultState()
	{
		CharacterController.StateMachine.SetState(new IdleState(this));
	}
}

namespace game
{
    public class BuildingWorkingState : BaseState
    {
    }
}

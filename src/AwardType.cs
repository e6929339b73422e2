namespace game
{
    public enum AwardType { PUMPKIN_COACH }
}

namespace game
{
    public enum BonusTypes { }
}

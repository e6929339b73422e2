namespace game
{
    /// <summary>
    /// The level's effects of the player's active bonuses.
    /// </summary>
    public class CBonusesController
    {
        public const float WorkerSpeedBonus = 20f;
        public const float HeroSpeedBonus = 20f;
        public const float SuccubusAnimationPause = 0.5f;

        /// <summary>
        /// Speed bonus in percent for a worker (heroes and the others each have their bonus).
        /// </summary>
        public float GetCharacterSpeedBonus(CharacterController character)
        {
            AbstractWorker worker = character.GetComponent<AbstractWorker>();
            if (worker == null)
            {
                return 0f;
            }

            bool isHero = worker.WorkerType == E_PEOPLE_TYPE.E_HERO;
            return IsActive(isHero ? BonusTypes.HERO_SPEED : BonusTypes.WORKER_SPEED)
                ? isHero ? HeroSpeedBonus : WorkerSpeedBonus
                : 0f;
        }

        /// <summary>
        /// Extra seconds the succubus spends casting a charm.
        /// </summary>
        public float GetSuccubusAnimationPause()
        {
            return IsActive(BonusTypes.SUCCUBUS_PAUSE) ? SuccubusAnimationPause : 0f;
        }

        private static bool IsActive(BonusTypes type) => GameController.Instance.Profile.IsBonusActive(type);
    }
}

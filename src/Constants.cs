/// <summary>
/// Animation timing constants, grouped by hand cards, monsters and round changes. AnimationUtil
/// adds the monster values together to get an entrance duration.
/// </summary>
public class Constants
{
    public static class HandCardAnimation{
        public const float ShowInStartPosDelay = 0.2f;
        public const float ShowSingleCardInStartPosDelay = 0.05f;
        public const float MoveToRightPosDuration = 0.5f;
        public const float MoveToRightPosDelay = 0.2f;
    }

    public static class MonsterAnimation{
        public const float ShowInBattlegroundDelay = 0.1f;
        public const float ShowInBattlegroundDuration = 0.8f;
        /// <summary>
        /// Added once for each monster after the first, which staggers their entrances.
        /// </summary>
        public const float ShowEnterBattlegroundDelay = 0.2f;
        public const float DisappearDuration = 0.3f;
        public const float FeatureEffectDuration = 1.6f;
    }

    public static class BattleAnimatin{
        public const float ShowRoundChangeIamgeDuration = 1.2f;
        public const float ShowRoundChangeIamgeDelay = 0.2f;
    }
}

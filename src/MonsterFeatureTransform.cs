/*
 * A feature that fires at the initiative stage and turns the taker itself into another card. When
 * it fires, it raises a feature-init event and a MonsterTransform event, using the taker's
 * instance id as the source. Unlike transfer, it checks nothing on the battlefield.
 */
using UnityEngine;
using System;

public class MonsterFeatureTransform : MonsterFeature {

    public readonly int intervalRounds; // 允许的最小两次transform间隔
    public readonly int monsterCardIdTransferTo;

    /// <summary>
    /// Counts the calls since the last firing; the feature fires when this value equals
    /// intervalRounds.
    /// </summary>
    private int roundsPassed;

    public MonsterFeatureTransform(int intervalRounds, int monsterCardIdTransferTo)
            : base(MonsterFeatureType.Transform, MonsterFeatureFireStage.Initiative) {
        if (intervalRounds < 1) {
            throw new ArgumentOutOfRangeException("intervalRounds can't smaller than 1");
        }
        this.intervalRounds = intervalRounds;
        this.monsterCardIdTransferTo = monsterCardIdTransferTo;
    }

    /// <summary>
    /// args needs at least two values: the interval and the target card id.
    /// </summary>
    public MonsterFeatureTransform(int[] args) : this(args[0], args[1]) {
    }

    public override void OnAttach(MonsterFeatureTaker taker) {
        // Starting at 0 delays the first firing: with intervalRounds 2, calls 1 and 2 only count,
        // call 3 fires, and then calls 5, 7 and so on fire.
        roundsPassed = 0;
    }

    public override float FeatureEffect(MonsterFeatureTaker taker) {
        FeatureHasEffectInThisRound = true;
        if (roundsPassed == intervalRounds) {
            roundsPassed = 0;

            float duration = 1.1f;
            int monsterCardIdTransformFrom = taker.GetMonsterCardInstanceId();

            FeatureEffectEvent effectEvent = new FeatureEffectEvent(monsterCardIdTransformFrom, this.type, 1.2f);
            Singleton<QEventSingleton>.Instance.RunEvent(EventName.MonsterFeatureInit, null, effectEvent);

            MonsterTransferArgs args = new MonsterTransferArgs(
                    0,
                    monsterCardIdTransformFrom,
                    monsterCardIdTransferTo);
            Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.MonsterTransform.ToString(), null, args);

            roundsPassed++;
            return duration;
        } else {
            roundsPassed++;
            return 0;
        }
    }
}

/*
 * A feature that fires at the initiative stage. Every intervalRounds calls it raises a
 * feature-init event and a MonsterTransfer event, asking that the monster card with the source id
 * become the target id. It fires only while such a monster is on the battlefield. FeatureEffect
 * returns 1.1 when it fires and 0 otherwise.
 */
using UnityEngine;
using System;

public class MonsterFeatureTransfer : MonsterFeature {

    public readonly int intervalRounds; // 允许的最小两次transfer间隔
    public readonly int monsterCardIdTransferFrom;
    public readonly int monsterCardIdTransferTo;

    /// <summary>
    /// Counts the calls since the last firing; the feature fires when this value equals
    /// intervalRounds.
    /// </summary>
    private int roundsPassed;

    public MonsterFeatureTransfer(int intervalRounds, int monsterCardIdTransferFrom, int monsterCardIdTransferTo)
            : base(MonsterFeatureType.Transfer, MonsterFeatureFireStage.Initiative) {
        if (intervalRounds < 1) {
            throw new ArgumentOutOfRangeException("intervalRounds can't smaller than 1");
        }
        this.intervalRounds = intervalRounds;
        this.monsterCardIdTransferFrom = monsterCardIdTransferFrom;
        this.monsterCardIdTransferTo = monsterCardIdTransferTo;
    }

    /// <summary>
    /// args needs at least three values: the interval, the source card id and the target card id.
    /// </summary>
    public MonsterFeatureTransfer(int[] args) : this(args[0], args[1], args[2]) {
    }

    public override void OnAttach(MonsterFeatureTaker taker) {
        // Starting the counter full makes the first FeatureEffect call fire at once.
        roundsPassed = intervalRounds;
    }

    public override float FeatureEffect(MonsterFeatureTaker taker) {
        FeatureHasEffectInThisRound = true;
        if (roundsPassed == intervalRounds) {
            roundsPassed = 0;

            float duration = 1.1f;
            // When the source is absent, the counter is reset but not advanced, so the next
            // attempt comes intervalRounds+1 calls later.
            if (!taker.HasMonsterInBattleground(monsterCardIdTransferFrom)) {
                return 0;
            }

            FeatureEffectEvent effectEvent = new FeatureEffectEvent(taker.GetMonsterCardInstanceId(), this.type, 1.2f);
            Singleton<QEventSingleton>.Instance.RunEvent(EventName.MonsterFeatureInit, null, effectEvent);

            MonsterTransferArgs args = new MonsterTransferArgs(
                    monsterCardIdTransferFrom,
                    0,
                    monsterCardIdTransferTo);
            Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.MonsterTransfer.ToString(), null, args);

            // The firing call counts as one, so with intervalRounds 2 the feature fires on calls
            // 1, 3, 5 and so on.
            roundsPassed++;
            return duration;
        } else {
            roundsPassed++;
            return 0;
        }
    }
}

/*
 * Hidden enhance buff that heals the taker by lifeRecover each time attackCardDrawInRoundLimit
 * attack cards have been drawn within one round. The counter counts only attack draws, and it
 * resets to zero on reaching the limit and at each round settlement. The buff never calls
 * ConsumeSelf, so it keeps working across rounds.
 */
using UnityEngine;

/// <summary>
/// 抽牌回血Buff
/// </summary>
public class DrawCardRecoveLifeBuff : Buff
{
    int attackCardDrawInRoundLimit;
    int lifeRecover;
    int drawAttackCardInRound;
    
    public DrawCardRecoveLifeBuff(int attackCardDrawInRoundLimit, int lifeRecover):base(BuffType.DrawCardRecoveLife, 1, BuffEffectType.Properties, BuffEnhanceType.Enhance)
    {
        this.attackCardDrawInRoundLimit = attackCardDrawInRoundLimit;
        this.lifeRecover = lifeRecover;
        this.ShowIcon = false;
    }

    public override Buff CloneSelf()
    {
        return new DrawCardRecoveLifeBuff(attackCardDrawInRoundLimit, lifeRecover);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
        
    }

    protected override void OnRemove(BuffTaker taker)
    {
        
    }

    public override void OnPlayerDrawCard(BuffTaker taker, PlayerCardType cardType)
    {
        if (cardType==PlayerCardType.Attack)
        {
            drawAttackCardInRound++;
            // Equality check followed by a reset: with a limit of 2, the second and fourth attack
            // draws in a round heal and the third does not. A limit of 0 or less never matches.
            if (drawAttackCardInRound==attackCardDrawInRoundLimit)
            {
                drawAttackCardInRound = 0;
                Debug.Log("抽取了"+ attackCardDrawInRoundLimit+ "张攻击牌，回复了"+ lifeRecover+ "生命值");
                taker.RecoveLife(lifeRecover);
                this.SendEffectEvent(taker);
            }
        }
    }

    public override void OnRoundSettling(BuffTaker taker)
    {
        drawAttackCardInRound = 0;
    }
}

/*
 * Checks the damage and cost arithmetic on the battle model set up by Load. Player.TakeDamage and
 * the monsters' ApplyPlayerAttackPaylod are called with payloads built by hand, and the returned
 * damage, the life left and the PlayerDamageInflict events are compared with worked values. Other
 * tests place chosen monsters with AddMonster to check dodge charges, double hits and reach. The
 * last test builds cards bound to Player and checks how the Player's discounts, damage bonus and
 * attack chain change their cost, attack and usability.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>Damage against defence, crippling blows and dodge, double hits, reach, and card costs.</summary>
public class DamageRulesTests : BattleRules
{
    /// <summary>
    /// The card gets a modifier bound to Player, so its cost and attack follow every later change
    /// to the Player's state.
    /// </summary>
    private PlayerCard Card(int id)
    {
        PlayerCard card = PlayerCard.InitGroup(new List<int> { id }, Game.gameAssetsAccessor)[0];
        card.SetPlayerCardPropertiesModify(new PlayerCardPropertiesModify(Player, card));
        return card;
    }

    [Fact]
    public void PlayerTakesTheAttackLessTheDefenceLeftAfterCripplingBlows()
    {
        Load();
        int dead = 0;
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.PlayerDead.ToString(), () => dead++);

        // Trace: 2 crippling blows cut defence 4 to 2, so 5 attack does 3. 6 crippling blows leave
        // no defence, so all 5 land. Defence 5 against attack 3 gives 0, never a negative value. A
        // null defence payload lets the full 6 through. Life goes 20 - 3 - 5 - 0 - 6 = 6.
        Assert.Equal(3, Player.TakeDamage(new MonsterAttackPayload { attack = 5, cripplingBlows = 2 }, new PlayerCardUsePayload { defence = 4 }));
        Assert.Equal(5, Player.TakeDamage(new MonsterAttackPayload { attack = 5, cripplingBlows = 6 }, new PlayerCardUsePayload { defence = 4 }));
        Assert.Equal(0, Player.TakeDamage(new MonsterAttackPayload { attack = 3 }, new PlayerCardUsePayload { defence = 5 }));
        Assert.Equal(6, Player.TakeDamage(new MonsterAttackPayload { attack = 6 }, null));
        Assert.Equal(6, Player.State.life);
        Assert.Equal(0, dead);

        // Losing 9 from 6 stops life at 0. It marks the player dead and fires the death event
        // once.
        Player.TakeDamage(new MonsterAttackPayload { attack = 9 }, null);
        Assert.Equal(0, Player.State.life);
        Assert.True(Player.State.isDead);
        Assert.Equal(1, dead);
    }

    [Fact]
    public void MonsterLosesTheAttackAndBonusesLessItsDefenceLeftAfterCripplingBlows()
    {
        Load();
        NewMonsterCard goblin = battle.MonsterCards.battleground[0];
        NewMonsterCard skeleton = AddMonster(battle, 5, MonsterPosition.Pos3);
        List<int> inflicted = new List<int>();
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.PlayerDamageInflict.ToString(), (int damage) => inflicted.Add(damage));

        skeleton.ApplyPlayerAttackPaylod(new PlayerCardUsePayload { attack = 3 });
        skeleton.ApplyPlayerAttackPaylod(new PlayerCardUsePayload { attack = 1, cripplingBlows = 1, damageEnhanceOnTargetWithouDefence = 5 });
        Assert.Equal(4, skeleton.Properties.life);
        // The goblin goes from 6 to 3 life and is pushed back to distance 2.
        goblin.ApplyPlayerAttackPaylod(new PlayerCardUsePayload { attack = 1, damageEnhanceOnTargetWithouDefence = 2, damageEnhanceOnTargetInWeakness = 4, distanceIncrease = 2 });
        Assert.Equal(3, goblin.Properties.life);
        Assert.Equal(2, goblin.Properties.distance);

        goblin.AddBuffs(new List<Buff> { Sourced(new DoubtingBuff(1)) });
        goblin.ApplyPlayerAttackPaylod(new PlayerCardUsePayload { attack = 0, damageEnhanceOnTargetInWeakness = 1, damageEnhanceOnTargetInDoubt = 1 });
        Assert.Equal(1, goblin.Properties.life);
        // The defence-phase hit of 5 takes the last 1 life. Each PlayerDamageInflict value is the
        // life actually lost, so the goblin's three hits report 3, 2 and 1, after the skeleton's 2
        // and 1.
        goblin.ApplyPlayerDefenceAttackPayload(new PlayerCardUsePayload { attack = 5 });
        Assert.Equal(0, goblin.Properties.life);
        Assert.Equal(new List<int> { 2, 1, 3, 2, 1 }, inflicted);
    }

    [Fact]
    public void DodgeAndDoubleHitChargesAreUsedUpAndComeBackEachRound()
    {
        Load();
        NewMonsterCard spider = AddMonster(battle, 4, MonsterPosition.Pos1);
        NewMonsterCard wolf = AddMonster(battle, 3, MonsterPosition.Pos3);

        // True means the spider dodged and took nothing. The next hit lands because the dodge was
        // used up, taking it from 5 to 3.
        Assert.True(spider.ApplyPlayerAttackPaylod(new PlayerCardUsePayload { attack = 2 }));
        Assert.Equal(5, spider.Properties.life);
        Assert.False(spider.ApplyPlayerAttackPaylod(new PlayerCardUsePayload { attack = 2 }));
        Assert.Equal(3, spider.Properties.life);
        // ResetState gives the dodge charge back. The ignoreDodge hit lands anyway and leaves the
        // charge, so the dodge icon is still shown.
        spider.ResetState();
        Assert.False(spider.ApplyPlayerAttackPaylod(new PlayerCardUsePayload { attack = 1, ignoreDodge = true }));
        Assert.Equal(2, spider.Properties.life);
        Assert.True(spider.WillShowDodgeIcon());

        // The wolf's double hit works the same way: using it empties the charge, and ResetState
        // restores it.
        Assert.True(wolf.HasDoubleHitsLeft());
        wolf.ConsumeSelfDoubleHits();
        Assert.False(wolf.HasDoubleHitsLeft());
        wolf.ResetState();
        Assert.True(wolf.HasDoubleHitsLeft());
    }

    [Fact]
    public void MonstersAttackOnlyWithinTheirReach()
    {
        Load();
        NewMonsterCard goblin = battle.MonsterCards.battleground[0];
        NewMonsterCard archer = AddMonster(battle, 2, MonsterPosition.Pos1);
        NewMonsterCard spearman = AddMonster(battle, 18, MonsterPosition.Pos3);
        NewMonsterCard egg = AddMonster(battle, 9, MonsterPosition.Pos4);

        Assert.True(goblin.CanAttack());
        Assert.True(archer.CanAttack());
        Assert.True(spearman.CanAttack());
        // The egg cannot attack in the monster turn but can still attack during settling.
        Assert.False(egg.CanAttack());
        Assert.True(egg.CanSettleAttack());

        // At distance 1 the goblin is out of reach for both kinds of attack. At distance 2 the
        // spearman loses its normal attack but keeps its settling attack. One step closer brings
        // the goblin back into reach.
        goblin.SetDistance(1);
        spearman.SetDistance(2);
        Assert.False(goblin.CanAttack());
        Assert.False(goblin.CanSettleAttack());
        Assert.False(spearman.CanAttack());
        Assert.True(spearman.CanSettleAttack());
        goblin.DecreaseDinstance();
        Assert.True(goblin.CanAttack());
    }

    [Fact]
    public void CardCostsAndAttackFollowThePlayersBuffsAndTheChain()
    {
        Load();
        PlayerCard doubleSlash = Card(7);
        PlayerCard block = Card(2);
        PlayerCard backstab = Card(14);
        PlayerCard throatCut = Card(21);

        Player.DecreaseAttackCardUseActionConsume(3);
        Player.DecreaseDefenceCardUseActionConsume(1);
        Player.EnhanceAttackDamage(2);
        // The attack discount of 3 takes doubleSlash to 1 and the defence discount of 1 takes
        // block to 1. The damage bonus of 2 raises doubleSlash's attack to 5 but leaves block's
        // attack at 0.
        Assert.Equal(1, doubleSlash.playerCardPropertiesModify.GetPlayerCardConsume().action);
        Assert.Equal(1, block.playerCardPropertiesModify.GetPlayerCardConsume().action);
        Assert.Equal(5, doubleSlash.playerCardPropertiesModify.GetAttack());
        Assert.Equal(0, block.playerCardPropertiesModify.GetAttack());
        // A discount larger than the cost brings it to 0, not below.
        Player.DecreaseCardUseActionConsume(9);
        Assert.Equal(0, doubleSlash.playerCardPropertiesModify.GetPlayerCardConsume().action);

        Player.StartAttackChain();
        // Starting the attack chain raises doubleSlash from 5 to 7.
        Assert.Equal(7, doubleSlash.playerCardPropertiesModify.GetAttack());
        Player.RecoveAtrocity(2);
        Assert.Equal(0, Player.State.atrocity);
        // Each special card reports the resource it lacks. After spending 30 action the backstab
        // reports lack of action instead of lack of hidden, so action is checked first.
        Assert.Equal(CardUseCheckResult.LackOfHidden, Player.CheckIfCardCanUse(backstab));
        Assert.Equal(CardUseCheckResult.LackOfAtrocity, Player.CheckIfCardCanUse(throatCut));
        Player.ApplyConsume(30);
        Assert.Equal(CardUseCheckResult.LackOfAction, Player.CheckIfCardCanUse(backstab));
    }
}

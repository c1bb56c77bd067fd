/*
 * Checks each buff directly on the battle model, with no UI. Load, from BattleRules, sets up a
 * battle whose Player and first monster are the targets. Each test adds buffs through Add, which
 * gives them a source, and then drives the same hooks the controllers call: card use, attacks,
 * being attacked, drawing, action recovery and round settling. After each hook it reads the
 * counters in State or the set of buff types left. Because a buff can be used up by card use, by
 * an attack or by settling, the order of the calls is what each expected value depends on.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>Each buff's effect and how it runs out.</summary>
public class BuffRulesTests : BattleRules
{
    /// <summary>
    /// Every buff passes through Sourced before it is added, because an unsourced buff makes
    /// AddBuffs throw, as the last test shows.
    /// </summary>
    private static void Add(BuffTaker taker, Buff buff)
    {
        taker.AddBuffs(new List<Buff> { Sourced(buff) });
    }

    /// <summary>The end of a round for a player or a monster, as their controllers run it.</summary>
    private static void Settle(BuffTaker taker)
    {
        taker.buffManager.OnRoundSettling();
        taker.RefreshBuffs();
    }

    /// <summary>
    /// Builds a new card from its id and asks for the action it would cost under the Player's buffs
    /// at this moment. Checking the cost does not use up a buff: in these tests only
    /// AfterPlayerUseCard and Settle change the results.
    /// </summary>
    private int Cost(int cardId)
    {
        PlayerCard card = PlayerCard.InitGroup(new List<int> { cardId }, Game.gameAssetsAccessor)[0];
        return new PlayerCardPropertiesModify(Player, card).GetPlayerCardConsume(card).action;
    }

    [Fact]
    public void DamageOverTimeHurtsAtEachRoundsEndUntilItRunsOut()
    {
        Load();
        Add(Player, new PoisonBuff(2));
        Add(Player, new BleedingBuff(1));
        Add(Player, new BurningBuff(1, 2));

        // The three damage-over-time buffs cost 4 life on the first settle and 1 on the second,
        // and none of them is left after that.
        Settle(Player);
        Assert.Equal(16, Player.State.life);
        Settle(Player);
        Assert.Equal(15, Player.State.life);
        Assert.Empty(Player.buffManager.GetAll());

        // An immunity that is already present stops a later poison from being added at all.
        Add(Player, new ImmunePoisonBuf());
        Add(Player, new PoisonBuff(2));
        Assert.False(Player.buffManager.HasBuffType(BuffType.Poison));
    }

    [Fact]
    public void CostBuffsLowerCardCostsUntilTheirCardsUseThemUp()
    {
        Load();
        // With both buffs in place, cards 1 and 2 each cost 1. The costs seen later show their
        // base costs are 3 and 2.
        Add(Player, new PreparationBuff(1, 2));
        Add(Player, BuffFactory.CreateWithArgs(BuffType.MasterOfDefence, new[] { 1, 1 }));
        Assert.Equal(1, Cost(1));
        Assert.Equal(1, Cost(2));
        // Playing a defence card uses up only the defence discount: card 2 goes back to 2 while
        // card 1 stays at 1. The next attack card then takes card 1 back to 3.
        Player.AfterPlayerUseCard(PlayerCardType.Defence);
        Assert.Equal(2, Cost(2));
        Assert.Equal(1, Cost(1));
        Player.AfterPlayerUseCard(PlayerCardType.Attack);
        Assert.Equal(3, Cost(1));

        // Each of these two buffs lowers card 1 by 1. A special card uses up one of them, leaving
        // a cost of 2, and settling the round removes the other, leaving 3.
        Add(Player, BuffFactory.CreateWithArgs(BuffType.Sharp, new[] { 1 }));
        Add(Player, new CardUseActionConsumeDownBuff(1, 1));
        Assert.Equal(1, Cost(1));
        Player.AfterPlayerUseCard(PlayerCardType.Special);
        Assert.Equal(2, Cost(1));
        Settle(Player);
        Assert.Equal(3, Cost(1));
    }

    [Fact]
    public void DamageBuffsRaiseAttacksUntilTheyRunOut()
    {
        Load();
        Add(Player, new DamageEnhanceAttackBuff(1, 2));
        Add(Player, new HiddenBuff(1, 1, 1));
        Add(Player, new DamageEnhanceRoundBuff(1, 1));
        Add(Player, new CripplingBlowsUpRoundBuff(1, 2));
        Add(Player, new DamageDebuffInBattleBuff(1));
        // The five buffs together give +3 damage and +3 crippling blows.
        Assert.Equal(3, Player.State.damageEnhanceValue);
        Assert.Equal(3, Player.State.cripplingBlowsEnhanceValue);

        // One attack card uses up the per-attack damage and part of the crippling bonus, leaving 0
        // and 2.
        Player.AfterPlayerUseCard(PlayerCardType.Attack);
        Assert.Equal(0, Player.State.damageEnhanceValue);
        Assert.Equal(2, Player.State.cripplingBlowsEnhanceValue);
        Settle(Player);
        // Settling ends the round-based buffs. What remains is -1, so the earlier total of 3
        // already included that negative part.
        Assert.Equal(-1, Player.State.damageEnhanceValue);
        Assert.Equal(0, Player.State.cripplingBlowsEnhanceValue);

        Add(Player, new ExpertOfFightBuff(2, 1));
        Add(Player, new MasterOfFightBuff(1, 1, 1));
        Add(Player, new ProbabilisticDamageEnchanceBuff(1f, 3));
        // Preparing an attack lifts damage from -1 to 5 and sets one round of doubt on the target.
        // After the attack and the card use, both values go back to -1 and 0.
        Player.BeforeTakerAttack(PlayerCardType.Attack);
        Assert.Equal(5, Player.State.damageEnhanceValue);
        Assert.Equal(1, Player.State.attackCardDoubtRounds);
        Player.AfterTakerAttack();
        Player.AfterPlayerUseCard(PlayerCardType.Attack);
        Assert.Equal(-1, Player.State.damageEnhanceValue);
        Assert.Equal(0, Player.State.attackCardDoubtRounds);
    }

    [Fact]
    public void StunDoubtAndSlowStopMonstersAndWearOffInTheirOrder()
    {
        Load();
        NewMonsterCard goblin = battle.MonsterCards.battleground[0];
        Add(goblin, new GiddyBuff(1));
        Add(goblin, new GiddyBuff(1));
        // Two giddy buffs from the same source merge into one entry that lasts 2 rounds instead of
        // being stored twice.
        Assert.Equal(2, Assert.Single(goblin.buffManager.GetAll()).Properties.lastRounds);
        Assert.False(goblin.CanAttack());
        Assert.False(goblin.CanEffectFeature());

        Add(goblin, new DoubtingBuff(1));
        // While the giddy buff is still present, being hit does not remove the doubt.
        goblin.AfterTakerBeAttacked(null);
        Assert.True(goblin.buffManager.HasBuffType(BuffType.Doubting));
        // Two settles use up the 2 giddy rounds and leave only Doubting. The doubting monster
        // still cannot attack but can use its features, and it skips the dodge check.
        Settle(goblin);
        Settle(goblin);
        Assert.Equal(new HashSet<BuffType> { BuffType.Doubting }, goblin.GetAllBuffTypes());
        Assert.False(goblin.CanAttack());
        Assert.True(goblin.CanEffectFeature());
        Assert.True(goblin.State.skipDodgeJudge);
        // Once the giddy buff is gone, the next hit removes the doubt and the monster can attack
        // again.
        goblin.AfterTakerBeAttacked(null);
        Assert.Empty(goblin.GetAllBuffTypes());
        Assert.True(goblin.CanAttack());

        Add(goblin, new SlowingBuff(1));
        Add(goblin, new GiddyBuff(1));
        // One settle removes the slowing buff but not the giddy one, so the monster still cannot
        // attack until a second settle.
        Settle(goblin);
        Assert.Equal(new HashSet<BuffType> { BuffType.Giddying }, goblin.GetAllBuffTypes());
        Assert.False(goblin.CanAttack());
        Settle(goblin);
        Assert.True(goblin.CanAttack());
    }

    [Fact]
    public void MonstersImmuneToAControlShrugItOff()
    {
        Load();
        // Monster 18 ignores giddy but takes doubt, and monster 19 ignores doubt. Each refusal
        // raises a MonsterFeatureInit event with the feature's name, in the order the buffs were
        // added.
        NewMonsterCard spearman = AddMonster(battle, 18, MonsterPosition.Pos1);
        NewMonsterCard shadow = AddMonster(battle, 19, MonsterPosition.Pos3);
        List<EventArgs> shown = new List<EventArgs>();
        Singleton<QEventSingleton>.Instance.AddEvent(EventName.MonsterFeatureInit, (object sender, EventArgs e) => shown.Add(e));

        Add(spearman, new GiddyBuff(1));
        Add(spearman, new DoubtingBuff(1));
        Add(shadow, new DoubtingBuff(1));

        Assert.Equal(new HashSet<BuffType> { BuffType.Doubting }, spearman.GetAllBuffTypes());
        Assert.Empty(shadow.GetAllBuffTypes());
        Assert.Equal(new[] { "免疫眩晕", "免疫疑惑" }, shown.ConvertAll(e => ((FeatureEffectEvent)e).featureName));
    }

    [Fact]
    public void ActionRecoveryBuffsChangeTheNextRoundsAction()
    {
        Load();
        Add(Player, new ActionRecoverUpBuff(1, 1));
        Add(Player, new ActionRecoverDownBuff(1, 3));
        // Within the round the two buffs are added, recovery after spending 10 action only reaches
        // 10. The changed recovery takes effect after the next round starts and is settled, giving
        // 15 and then 17.
        Player.ApplyConsume(10);
        Player.RecoverAction();
        Assert.Equal(10, Player.State.action);

        Player.AfterNewRoundStart();
        Settle(Player);
        Player.RecoverAction();
        Assert.Equal(15, Player.State.action);
        Player.RecoverAction();
        Assert.Equal(17, Player.State.action);
    }

    [Fact]
    public void HornHealsAfterDrawingItsCountOfAttackCardsInARound()
    {
        Load();
        Player.ReduceLifeDirectly(5);
        // The horn heals 1 after 2 attack cards are drawn in one round; a defence draw does not
        // count. Settling starts a new count, so life goes from 15 to 16 only after the second
        // attack draw of the next round.
        Add(Player, new DrawCardRecoveLifeBuff(2, 1));

        Player.OnPlayerDrawCard(PlayerCardType.Attack);
        Player.OnPlayerDrawCard(PlayerCardType.Defence);
        Assert.Equal(15, Player.State.life);
        Settle(Player);
        Player.OnPlayerDrawCard(PlayerCardType.Attack);
        Player.OnPlayerDrawCard(PlayerCardType.Attack);
        Assert.Equal(16, Player.State.life);
    }

    [Fact]
    public void SourceOfCorruptionRevivesOnceAndSlowsTheMonsters()
    {
        Load();
        int dead = 0;
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.PlayerDead.ToString(), () => dead++);
        Add(Player, new SourceOfCorruptBuff());

        // A lethal loss is undone once: life is restored to 20, the revive is marked as used, the
        // first monster is slowed and no death event fires. The second lethal loss fires the death
        // event.
        Player.ReduceLifeDirectly(30);
        Assert.Equal(20, Player.State.life);
        Assert.True(Player.State.reviveHasUsed);
        Assert.True(battle.MonsterCards.battleground[0].buffManager.HasBuffType(BuffType.Slowing));
        Assert.Equal(0, dead);

        Player.ReduceLifeDirectly(30);
        Assert.Equal(1, dead);
    }

    [Fact]
    public void BuffsFromOneSourceMergeAndThoseFromOthersStack()
    {
        Load();
        Buff fromCard = new DamageEnhanceRoundBuff(1, 1);
        fromCard.SetSource(BuffSourceType.PlayerCard, 3);
        Buff fromEquipment = new DamageEnhanceRoundBuff(1, 1);
        fromEquipment.SetSource(BuffSourceType.Equipment, 3);

        // The same buff object added twice from one source merges into a single entry with 2
        // rounds. The equipment copy, from another source, becomes its own entry with 1 round.
        // Damage is therefore 2, one point from each entry.
        Player.AddBuffs(new List<Buff> { fromCard, fromCard, fromEquipment });

        Assert.Equal(new[] { 2, 1 }, Player.buffManager.GetAll().ConvertAll(b => b.Properties.lastRounds));
        Assert.Equal(2, Player.State.damageEnhanceValue);
        Assert.Throws<Exception>(() => Player.AddBuffs(new List<Buff> { new DamageEnhanceRoundBuff(1, 1) }));
    }
}

/*
 * Checks each monster feature and each equipment or reward effect on the battle model. Monsters
 * are placed with AddMonster and driven round by round through Act, which settles their features
 * and then triggers them. The results are read from the monsters' properties or from battle events
 * collected by Listen. The last two helpers build a player effect from its text definition, such
 * as a name followed by arguments in parentheses, and return the payload it fills. This lets every
 * definition be checked without a battle.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>Each monster feature, and each effect of equipment and attribute rewards.</summary>
public class FeatureAndEffectTests : BattleRules
{
    /// <summary>
    /// The goblin that Load puts first on the battleground.
    /// </summary>
    private NewMonsterCard Goblin
    {
        get { return battle.MonsterCards.battleground[0]; }
    }

    /// <summary>
    /// Does one round of a monster's features: it settles them and then triggers them. The tests
    /// compare the returned value with 0 to see on which rounds a feature acted.
    /// </summary>
    private static float Act(NewMonsterCard monster)
    {
        monster.featureManager.OnRoundSettling();
        return monster.featureManager.FeatureEffect();
    }

    [Fact]
    public void PassiveFeaturesChangeTheMonstersAsTheBattleGoes()
    {
        Load();
        // The shaman raises the goblin's defence to 1. A monster added later gets the bonus only
        // after HandleNewMonserInBattleground, and the shaman's death takes it away from both.
        NewMonsterCard shaman = AddMonster(battle, 6, MonsterPosition.Pos1);
        Assert.Equal(1, Goblin.Properties.defence);
        NewMonsterCard below = AddMonster(battle, 1, MonsterPosition.Pos4);
        battle.MonsterAccessor.HandleNewMonserInBattleground();
        Assert.Equal(1, below.Properties.defence);
        shaman.OnMonsterDead();
        Assert.Equal(0, Goblin.Properties.defence);
        Assert.Equal(0, below.Properties.defence);

        NewMonsterCard skeleton = AddMonster(battle, 5, MonsterPosition.Pos3);
        // The skeleton's attack rises to 3 after 3 life is lost and to 5 after one more. It stays
        // at 5 after further losses.
        skeleton.ReduceLifeDirectly(3);
        Assert.Equal(3, skeleton.Properties.attack);
        skeleton.ReduceLifeDirectly(1);
        Assert.Equal(5, skeleton.Properties.attack);
        skeleton.ReduceLifeDirectly(1);
        Assert.Equal(5, skeleton.Properties.attack);

        NewMonsterCard archer = AddMonster(battle, 2, MonsterPosition.Pos5);
        // The archer's defence is 2 where it is placed and drops to 1 when it comes one step
        // closer.
        Assert.Equal(2, archer.Properties.defence);
        archer.DecreaseDinstance();
        Assert.Equal(1, archer.Properties.defence);

        NewMonsterCard ghoul = AddMonster(battle, 10, MonsterPosition.Pos6);
        // After losing 5 life the ghoul hits the player for 2, and its life is expected to be 5
        // afterwards.
        ghoul.ReduceLifeDirectly(5);
        ghoul.OnDamageToPlayer(new MonsterAttackPayload { attack = 2 });
        Assert.Equal(5, ghoul.Properties.life);
    }

    [Fact]
    public void SummoningFeaturesCallUpTransferAndTransformMonsters()
    {
        Load();
        List<EventArgs> callUps = Listen(BattleEvent.MonsterBeCallUp);
        List<EventArgs> transfers = Listen(BattleEvent.MonsterTransfer);
        List<EventArgs> transforms = Listen(BattleEvent.MonsterTransform);
        // Each monster is added at its own position, so the call-up that follows the guard's death
        // can be recognised by Pos3.
        NewMonsterCard brood = AddMonster(battle, 7, MonsterPosition.Pos1);
        NewMonsterCard guard = AddMonster(battle, 16, MonsterPosition.Pos3);
        NewMonsterCard necromancer = AddMonster(battle, 13, MonsterPosition.Pos4);
        NewMonsterCard egg = AddMonster(battle, 9, MonsterPosition.Pos6);

        Act(brood);
        Act(brood);
        Act(brood);
        // The necromancer does nothing while no monster with id 14 is present. After one is added
        // at Pos5, its third round returns a positive value.
        Assert.Equal(0f, Act(necromancer));
        AddMonster(battle, 14, MonsterPosition.Pos5);
        Act(necromancer);
        Act(necromancer);
        Assert.True(Act(necromancer) > 0);
        Assert.Equal(0f, Act(egg));
        Act(egg);
        guard.OnMonsterDead();

        // Expected events: two call-ups of 8 from the brood, the first with no position, and a
        // call-up of 14 at the guard's Pos3. There is one transfer from id 14 to id 15 and one
        // transform of this egg instance into id 8.
        Assert.Equal(new[] { 8, 8, 14 }, callUps.ConvertAll(e => ((MonsterCallUpEventArgs)e).monsterCardId));
        Assert.Equal(MonsterPosition.None, ((MonsterCallUpEventArgs)callUps[0]).position);
        Assert.Equal(MonsterPosition.Pos3, ((MonsterCallUpEventArgs)callUps[2]).position);
        MonsterTransferArgs transfer = (MonsterTransferArgs)Assert.Single(transfers);
        Assert.Equal(14, transfer.monsterCardIdTransferFrom);
        Assert.Equal(15, transfer.monsterCardIdTransferTo);
        MonsterTransferArgs transform = (MonsterTransferArgs)Assert.Single(transforms);
        Assert.Equal(egg.InstanceId, transform.monsterCardInstanceIdTransferFrom);
        Assert.Equal(8, transform.monsterCardIdTransferTo);
    }

    [Fact]
    public void AttackingFeaturesIssueSpecialAttacksOnTheirRounds()
    {
        Load();
        List<EventArgs> attacks = Listen(BattleEvent.MonsterSpecialAttack);
        NewMonsterCard wolf = AddMonster(battle, 3, MonsterPosition.Pos1);
        NewMonsterCard mage = AddMonster(battle, 17, MonsterPosition.Pos3);
        NewMonsterCard bomb = AddMonster(battle, 11, MonsterPosition.Pos4);
        NewMonsterCard ogre = AddMonster(battle, 12, MonsterPosition.Pos5);
        Goblin.ReduceLifeDirectly(3);

        // Each attacking feature returns a negative value on the round it acts and 0 on the
        // others. The wolf acts first and also closes to distance 0, while the bomb acts only on
        // its second round.
        Assert.True(Act(wolf) < 0);
        Assert.Equal(0, wolf.Properties.distance);
        Assert.Equal(0f, Act(wolf));
        Assert.True(Act(mage) < 0);
        Assert.Equal(0f, Act(mage));
        Assert.Equal(0f, Act(bomb));
        Assert.True(Act(bomb) < 0);
        Assert.Equal(5, Goblin.Properties.life);
        Assert.True(Act(ogre) < 0);

        // The four special attacks arrive in the order the monsters acted: the wolf makes the
        // player discard, the mage adds a 2-round bleed, the bomb attacks for 4 and dies, and the
        // ogre attacks for 6, replacing the normal attack and ignoring defence.
        MonsterSpecialAttackPayload[] payloads = attacks.ConvertAll(e => ((MonsterSpecialAttackArgs)e).speicalAttackPayload).ToArray();
        Assert.Equal(4, payloads.Length);
        Assert.True(payloads[0].willDiscardHandcard);
        Assert.Equal(BuffType.Bleeding, payloads[1].attackBuff.Properties.type);
        Assert.Equal(2, payloads[1].attackBuff.Properties.lastRounds);
        Assert.True(payloads[2].willMakeSelfDead);
        Assert.Equal(4, payloads[2].attack);
        Assert.True(payloads[3].disablePlayerDefence && payloads[3].replaceMonsterAttack);
        Assert.Equal(6, payloads[3].attack);
    }

    [Fact]
    public void HealingRestoresAHurtMonsterAndStrengthensIt()
    {
        Load();
        NewMonsterCard shaman = AddMonster(battle, 6, MonsterPosition.Pos1);
        // With no one hurt the shaman does nothing. After the goblin falls from 6 to 2, the first
        // round still leaves 2, and the second round brings it to 5 and raises its attack to 3.
        Assert.Equal(0f, Act(shaman));
        Goblin.ReduceLifeDirectly(4);

        Act(shaman);
        Assert.Equal(2, Goblin.Properties.life);
        Act(shaman);

        Assert.Equal(5, Goblin.Properties.life);
        Assert.Equal(3, Goblin.Properties.attack);
    }

    private static PlayerEffectUsePayload Effect(string define)
    {
        // The effect is built from its text definition and given an equipment source with id 1,
        // since added buffs need a source. It is then applied to an empty payload, which is
        // returned filled.
        PlayerEffect effect = PlayerEffectFactory.CreateByName(define);
        effect.SetSource(BuffSourceType.Equipment, 1);
        return effect.Apply(new PlayerEffectUsePayload());
    }

    private static BuffType BuffOf(string define)
    {
        // Fails unless the effect adds exactly one buff, and returns that buff's type.
        return Assert.Single(Effect(define).buffsToPlayer).Properties.type;
    }

    [Fact]
    public void EveryEquipmentAndRewardEffectFillsItsPayload()
    {
        Start();
        // A number in parentheses is passed to the effect, so "光耀(2)" fills in 2 damage to all
        // monsters.
        Assert.Equal(2, Effect("光耀(2)").damageToAllMonsters);
        Assert.Equal(3, Effect("影袭(3)").damageEnhanceOnTargetInDoubt);
        Assert.Equal(BuffType.DrawCardRecoveLife, BuffOf("号角(2,1)"));
        Assert.Equal(BuffType.SourceOfCorrupt, BuffOf("腐源"));
        Assert.Equal(BuffType.ProbabilisticDamageEnchance, BuffOf("卓越一击(0.5,2)"));
        Assert.Equal(BuffType.CripplingBlowsUp, BuffOf("破甲之力(1)"));
        Assert.Equal(PlayerEffectType.ForceOfCripplingBlows, PlayerEffectFactory.CreateByName("破甲之力(1)").Type);
        Assert.Equal(PlayerEffectType.Concoction, PlayerEffectFactory.CreateByName("化合物").Type);
        Assert.Equal(BuffType.Sharp, BuffOf("敏锐(1)"));
        Assert.Equal(BuffType.MasterOfDefence, BuffOf("防御专家(2,1)"));
        Assert.Equal(BuffType.Agile, BuffOf("迅捷(2,1)"));
        Assert.Equal(BuffType.MasterOfFight, BuffOf("战斗大师(2,1,1)"));
        Assert.Equal(BuffType.ExpertOfFight, BuffOf("战斗专家(1,1)"));
        // This effect has two outcomes, either 3 damage to all monsters or one buff for the
        // player, and the check accepts either.
        PlayerEffectUsePayload concoction = Effect("化合物");
        Assert.True(concoction.damageToAllMonsters == 3 || concoction.buffsToPlayer.Count == 1);
        // An empty definition gives null, while a definition with no closing parenthesis throws.
        Assert.Null(PlayerEffectFactory.CreateByName(""));
        Assert.Throws<Exception>(() => PlayerEffectFactory.CreateByName("光耀(2"));
    }
}

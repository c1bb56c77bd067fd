/*
 * Tests of the shared machinery, each run on a fresh game started through GameSession's Start: the
 * object pool, panel child lookup, the aiming arrow's targeting, scene loading, and clearing one
 * career's save. The arrow test is driven frame by frame through Engine, while the save test
 * writes through Save and then starts again to read what was stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The game's own framework: panels, the pool, the aiming arrow and the save.</summary>
public class FrameworkTests : GameSession
{
    [Fact]
    public void PoolHandsOutCopiesTakesThemBackAndReusesThem()
    {
        Start();
        QPoolSingleton pool = QPoolSingleton.Instance;
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Card/PlayerCardEquipment");
        Transform parent = new GameObject("Parent").transform;
        // Spawns and returns below all use the key "Cards"; the parent given here is where
        // returned copies are expected to end up.
        pool.AddSpawnPool("Cards", 1, prefab, parent);

        GameObject first = pool.SpawnGo("Cards");
        GameObject second = pool.SpawnGo("Cards");
        Assert.NotSame(first, second);
        Assert.True(first.activeSelf && second.activeSelf);
        // Detaching first is what lets the check on the parent prove that DisSpawnGo moves a
        // returned copy back under the pool's parent.
        first.transform.SetParent(null, false);
        pool.DisSpawnGo("Cards", first);
        Assert.False(first.activeSelf);
        Assert.Same(parent, first.transform.parent);
        // A returned copy is reused: the next spawn hands back the same instance rather than
        // making a new one.
        Assert.Same(first, pool.SpawnGo("Cards"));

        // The overload without arguments is expected to take back every copy still out; a child
        // count of two shows the reuse above made no third copy.
        pool.DisSpawnGo();
        Assert.False(first.activeSelf || second.activeSelf);
        Assert.Equal(2, parent.childCount);
    }

    [Fact]
    public void PanelFindsNestedChildrenByNameEvenWhenHidden()
    {
        Start();
        Run("click PlayButton");
        GamingUI hub = UnityEngine.Object.FindObjectOfType<GamingUI>();

        // GetGo resolves a bare name to a grandchild, the same object that Transform.Find reaches
        // by the full path.
        Assert.Same(hub.transform.Find("SecondVerify/YesButton").gameObject, hub.GetGo("YesButton"));
        // The NO button is inactive in the hierarchy, yet both GetGo overloads still find it, and
        // the generic one returns its Button.
        Assert.False(hub.GetGo("NOButton").activeInHierarchy);
        Assert.NotNull(hub.GetGo<UnityEngine.UI.Button>("NOButton"));
    }

    [Fact]
    public void ArrowChoosesTheMonsterUnderItsHeadAndDropsItWhenLeaving()
    {
        EnterBattle("1", 1);
        ArrowManager arrow = ArrowManager.Instance;
        List<string> exits = new List<string>();
        // Records "sender collider" for every collision exit, so the test can check exactly which
        // exits happened and in what order.
        arrow.SetOnCollisionExitTrigger((from, collider) => exits.Add(from + " " + collider.name));
        MonsterCardController goblin = UnityEngine.Object.FindObjectOfType<MonsterCardController>();

        arrow.OnBeginDrag(Find("AttackTrigger").transform.position);
        // One frame after the drag begins, before the head is moved onto the monster.
        Engine.Frame();
        arrow.OnDrag(new PointerEventData { position = goblin.transform.position });
        // Half a second of engine time lets the head reach the monster and the hover take effect,
        // here a scale of 1.1 checked to three decimals.
        Engine.Run(0.5f);
        Assert.Same(goblin, arrow.GetTargetMonsterCard());
        Assert.Equal(1.1f, goblin.transform.localScale.x, 3);

        arrow.OnDrag(new PointerEventData { position = Vector2.zero });
        Engine.Run(0.5f);
        Assert.Null(arrow.GetTargetMonsterCard());
        Assert.Equal(1f, goblin.transform.localScale.x, 3);
        // Exactly one exit so far: the head leaving the monster card, which also restores its
        // scale to 1.
        Assert.Equal(new[] { "ArrowManager MonsterCard(Clone)" }, exits);

        // Dragging far below makes the arrow leave the AttackTrigger, the second recorded exit.
        arrow.OnDrag(new PointerEventData { position = new Vector2(0, -500) });
        Engine.Frame();
        Assert.Equal("ArrowManager AttackTrigger", exits[1]);
        arrow.OnEndDrag(null);
        arrow.OnDrag(new PointerEventData { position = goblin.transform.position });
        Engine.Run(0.5f);
        // Once the drag has ended, later drags over the monster no longer pick it as the target.
        Assert.Null(arrow.GetTargetMonsterCard());
    }

    [Fact]
    public void LoadingAnotherSceneMakesItActiveAndKeepsItsNewController()
    {
        Start();

        SceneBattleController controller = new GameSceneManager().LoadScene<SceneBattleController>(GameSceneManager.SCENE_PATH_TEST);
        // One frame lets the loaded scene become the active one.
        Engine.Frame();

        Assert.Equal(GameSceneManager.SCENE_PATH_TEST, UnityEngine.SceneManagement.SceneManager.GetActiveScene().path);
        Assert.True(controller != null);
        // Loading the same path again returns the controller already kept, not a new one.
        Assert.Same(controller, new GameSceneManager().LoadScene<SceneBattleController>(GameSceneManager.SCENE_PATH_TEST));
    }

    [Fact]
    public void ClearingProgressLeavesOtherCareersAlone()
    {
        Start();
        Save(g =>
        {
            CareerGameProgress mine = g.playerProperties.gameProgress[0];
            mine.completeBattle = new BattleSelector { battleId = "3-1", subBattleIndex = 2 };
            g.playerProperties.gameProgress[0] = mine;
            CareerGameProgress other = mine;
            other.careerId = 2;
            other.ownedAttributeRewards = new List<int> { 4 };
            g.playerProperties.gameProgress.Add(other);
            other.careerId = 3;
            g.playerProperties.gameProgress.Add(other);
            // Inserting at index 0 shifts career 1's deck to index 1, which is why the next line
            // writes career 1's deck there.
            g.playerProperties.decks.Insert(0, new CareerDeck { careerId = 2, giftGroup = 5 });
            g.playerProperties.decks[1] = new CareerDeck { careerId = 1, giftGroup = 4, armor = 1 };
            g.playerProperties.careerState.Add(new CareerState { careerId = 2, life = 7 });
            // Career 2's state was appended, so index 0 is still career 1's state.
            g.playerProperties.careerState[0] = new CareerState { careerId = 1, life = 4, reviveHasUsed = true };
            return g;
        });

        Singleton<GameLocalDataInfo>.Instance.ClearPlayerData();

        // A fresh Start reads the save back from disk, so the checks below see only what
        // ClearPlayerData stored: career 1 back to battle "1", life 20, revive unused, gift group
        // 1, armor 0, and career 2 unchanged.
        Start();
        GameProperties saved = Game.gamePropertiesAccessor.Value;
        Assert.Equal("1", saved.GetCareerGameProgress(1).completeBattle.battleId);
        Assert.Equal(20, saved.GetCareerState(1).life);
        Assert.False(saved.GetCareerState(1).reviveHasUsed);
        Assert.Equal(1, saved.GetCareerDeck(1).giftGroup);
        Assert.Equal(0, saved.GetCareerDeck(1).armor);
        Assert.Equal("3-1", saved.GetCareerGameProgress(2).completeBattle.battleId);
        Assert.Equal(new List<int> { 4 }, saved.GetCareerGameProgress(2).ownedAttributeRewards);
        Assert.Equal(5, saved.GetCareerDeck(2).giftGroup);
        Assert.Equal(7, saved.GetCareerState(2).life);
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A game started as the host starts it, with its own PlayerPrefs file, driven by the host's
/// commands. A test fails if the game logged an exception.
/// </summary>
public abstract class GameSession : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    private readonly Commands commands;
    private readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
    private readonly List<string> exceptions = new List<string>();

    private readonly TextWriter console = Console.Out;

    /// <summary>The game's log lines and the analytics lines go to the same output as the commands.</summary>
    protected GameSession()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
        Application.logMessageReceived += Collect;
        Console.SetOut(output);
        commands = new Commands(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Application.logMessageReceived -= Collect;
        File.Delete(prefsPath);
        Assert.Empty(exceptions);
    }

    private void Collect(string message, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
        {
            exceptions.Add(message + "\n" + stackTrace);
        }
    }

    /// <summary>Starts the program afresh, with the statics a new process would have.</summary>
    protected void Start()
    {
        foreach (Type type in typeof(TestGameController).Assembly.GetTypes())
        {
            Type parent = type.BaseType;
            if (parent != null && parent.IsGenericType && parent.GetGenericTypeDefinition() == typeof(Singleton<>))
            {
                parent.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
        }
        CombatUI.isOrganicFarmRush = false;
        GameLocalDataInfo.isOpenEquipUI = false;
        Engine.Reset();
        MainScene.Load();
        Engine.Run(Commands.SettleTime);
    }

    /// <summary>Types host commands; each named object must be there.</summary>
    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            int before = output.GetStringBuilder().Length;
            commands.Run(line);
            string said = output.ToString().Substring(before);
            Assert.DoesNotContain("no active object", said);
        }
    }

    protected static GameObject Find(string name)
    {
        return Commands.Find(name);
    }

    protected static string Text(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    protected static string Sprite(string name)
    {
        return Find(name).GetComponent<Image>().sprite.name;
    }

    protected static GameState Game
    {
        get { return TestGameController.Instance.GetGameState; }
    }

    /// <summary>Changes the save through the game's own save and reads it back.</summary>
    protected static void Save(Func<GameProperties, GameProperties> change)
    {
        GameLocalDataInfo info = Singleton<GameLocalDataInfo>.Instance;
        info.GameProperties = change(UpdateGamePropertiesScr.UpdateGameProperties(info.GameProperties));
        Singleton<QSaveSingleton>.Instance.SaveData();
        Game.gamePropertiesAccessor.Refresh();
    }

    protected static CareerGameProgress Progress
    {
        get { return Game.gamePropertiesAccessor.Value.GetCareerGameProgress(1); }
    }

    /// <summary>Saves the given battle as the last one played and won, so the map opens the next.</summary>
    protected static void SaveCompleted(string battleId, int subBattleIndex, params int[] pathIds)
    {
        Save(g =>
        {
            CareerGameProgress progress = g.playerProperties.gameProgress[0];
            progress.completeBattle = new BattleSelector { battleId = battleId, subBattleIndex = subBattleIndex };
            progress.pathID.AddRange(pathIds);
            g.playerProperties.gameProgress[0] = progress;
            g.playerProperties.selectedBattle = progress.completeBattle;
            g.systemSettings.openNoviceGuideUI = true;
            return g;
        });
    }

    /// <summary>From the title screen to the map.</summary>
    protected void OpenMap()
    {
        Run("click PlayButton", "click GamingButton");
        if (Find("ChooseCareerUI(Clone)") != null)
        {
            Run("click YesButton", "click GoButton");
        }
    }

    /// <summary>The host name of the hand card with this title.</summary>
    protected static string HandCard(string title)
    {
        int n = 0;
        for (GameObject card = Find("PlayerCard(Clone)"); card != null; card = Find("PlayerCard(Clone)#" + (n + 1)))
        {
            n++;
            if (card.transform.Find("Message/Title").GetComponent<Text>().text == title)
            {
                return "PlayerCard(Clone)#" + n;
            }
        }
        throw new ArgumentException("no " + title + " in hand");
    }

    protected static List<string> HandTitles()
    {
        List<string> titles = new List<string>();
        foreach (Transform card in Find("Pool").transform)
        {
            if (card.gameObject.activeSelf && card.GetComponent<PlayerCardController>() != null)
            {
                titles.Add(card.Find("Message/Title").GetComponent<Text>().text);
            }
        }
        return titles;
    }

    /// <summary>The card of the monster standing on the given slot (Pos1 to Pos6).</summary>
    protected static Transform MonsterCard(string slot)
    {
        Vector3 place = Find(slot).transform.position;
        foreach (Transform card in Find("Pool").transform)
        {
            if (card.gameObject.activeSelf && card.GetComponent<MonsterCardController>() != null && Vector3.Distance(card.position, place) < 50)
            {
                return card;
            }
        }
        return null;
    }

    /// <summary>The life shown on the monster standing on the given slot.</summary>
    protected static int MonsterLife(string slot)
    {
        Transform card = MonsterCard(slot);
        return card == null ? 0 : int.Parse(card.Find("Card/Blood/BloodText").GetComponent<Text>().text);
    }

    protected static int PlayerLife
    {
        get { return int.Parse(Text("PlayerUI/Portrait/BloodBG/BloodText")); }
    }

    protected static int PlayerAction
    {
        get { return int.Parse(Text("ActionObj/ActionText")); }
    }

    protected static SceneBattle Battle
    {
        get
        {
            SceneBattleController controller = TestGameController.Instance.sceneBattleController;
            return (SceneBattle)typeof(SceneBattleController).GetField("sceneBattle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller);
        }
    }

    /// <summary>
    /// A battle of the saved career set up by the game's own loader, without its views; the player and
    /// the monsters read their buffs back when they refresh, as their views do.
    /// </summary>
    protected static SceneBattle LoadBattle(string battleId, int subBattleIndex)
    {
        Singleton<QEventSingleton>.Instance.Init();
        Save(g =>
        {
            g.playerProperties.selectedBattle = new BattleSelector { battleId = battleId, subBattleIndex = subBattleIndex };
            return g;
        });
        SceneBattle battle = new SceneBattle(Game.gameAssetsAccessor, Game.gamePropertiesAccessor);
        battle.LoadBattle();
        battle.BattlePalyer.SetUpdateUIAction(() => battle.BattlePalyer.buffManager.GetAll());
        foreach (NewMonsterCard monster in battle.MonsterCards.battleground)
        {
            monster.SetUpdateUIAction(() => monster.buffManager.GetAll());
        }
        return battle;
    }

    /// <summary>Puts a monster of the given card on the battleground, with its features attached.</summary>
    protected static NewMonsterCard AddMonster(SceneBattle battle, int cardId, MonsterPosition position)
    {
        NewMonsterCard monster = battle.CreateMonserInPosition(cardId, position);
        monster.SetUpdateUIAction(() => monster.buffManager.GetAll());
        battle.AddMonstersToBattleground(new List<NewMonsterCard> { monster });
        monster.featureManager.AddFeatures(MonsterFeatureFactory.CreateAll(monster.Properties.monsterFeatureDefine));
        return monster;
    }

    private static int sources;

    /// <summary>Gives the buff a source of its own, as a played card would.</summary>
    protected static Buff Sourced(Buff buff)
    {
        buff.SetSource(BuffSourceType.PlayerCard, ++sources);
        return buff;
    }

    /// <summary>Collects the arguments of a battle event while the test runs.</summary>
    protected static List<EventArgs> Listen(BattleEvent battleEvent)
    {
        List<EventArgs> raised = new List<EventArgs>();
        Singleton<QEventSingleton>.Instance.AddEvent(battleEvent.ToString(), (object sender, EventArgs e) => raised.Add(e));
        return raised;
    }

    /// <summary>From a fresh start into a battle of the map, the novice guide already seen.</summary>
    protected void EnterBattle(string battleId, int subBattleIndex)
    {
        Start();
        SaveCompleted(battleId, subBattleIndex - 1);
        OpenMap();
        Run("click Go" + battleId + "-" + subBattleIndex, "wait 8");
    }

    /// <summary>Plays attack cards on the monsters it can reach and ends rounds until the battle is over.</summary>
    protected void FightToTheEnd()
    {
        PlayUntil(() => Find("CombatUI(Clone)") == null || Find("WinGameUI") != null);
        Run("wait 3");
    }

    /// <summary>
    /// Plays as a simple player would until done: attack cards on monsters in reach, then cards on
    /// itself, a defence card when attacked, a discard when the hand is full of nothing to play.
    /// </summary>
    protected void PlayUntil(Func<bool> done)
    {
        for (int turn = 0; turn < 300 && !done(); turn++)
        {
            SceneBattle battle = Battle;
            bool defending = battle.CurrentBattleStage == SceneBattle.BattleStage.PlayerDefencing;
            if (!defending && battle.CurrentBattleStage != SceneBattle.BattleStage.PlayerInAction)
            {
                Run("wait 1");
                continue;
            }
            string attack = null;
            string self = null;
            string discard = null;
            foreach (PlayerCard card in battle.PlayerCards.hand)
            {
                PlayerCardProperties p = card.Properties;
                bool stageFits = p.playStage == PlayerCardPlayStage.PlayerInActionAndDefencing || p.playStage == (defending ? PlayerCardPlayStage.PlayerDefencing : PlayerCardPlayStage.PlayerInAction);
                if (!stageFits || battle.BattlePalyer.CheckIfCardCanUse(card) != CardUseCheckResult.OK)
                {
                    discard = discard ?? "drag " + HandCard(p.name) + " Discard";
                }
                else if (p.targetType == PlayerCardTargetType.Player)
                {
                    self = self ?? "drag " + HandCard(p.name) + " AttackTrigger";
                }
                else if (!defending && attack == null)
                {
                    foreach (NewMonsterCard monster in battle.MonsterCards.battleground)
                    {
                        if (p.hitRangeType == PlayerCardHitRangeType.Remote || monster.Properties.distance == 0)
                        {
                            attack = "drag " + HandCard(p.name) + " Pos" + (int)monster.position;
                        }
                    }
                }
            }
            string move = attack ?? self ?? (battle.PlayerCards.hand.Count == 5 && discard != null ? discard : "click RoundOverButton");
            Run(move);
        }
    }
}

/// <summary>The first battle's rules, its player and monsters loaded without their views.</summary>
public abstract class BattleRules : GameSession
{
    protected SceneBattle battle;

    protected Player Player
    {
        get { return battle.BattlePalyer; }
    }

    protected void Load()
    {
        Start();
        battle = LoadBattle("1", 1);
    }
}

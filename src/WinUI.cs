/*
 * Panel shown on a win. On each Enter it records the selected battle as the completed battle in
 * the matching career's progress, saves, refreshes the accessor, reports a Win event to the SDK
 * and then closes itself after 0.2 seconds. The career id is read once, in Init.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WinUI : QUIPanel
{
    private GameState.GamePropertiesAccessor gamePropertiesAccessor;
    private int careerId;
    private GameProperties gameProperties;
    public override void Init()
    {
        gamePropertiesAccessor = MonoSingleton<TestGameController>.Instance.GetGameState.gamePropertiesAccessor;
        careerId = gamePropertiesAccessor.Value.GetSelectedCareerId();
    }

    public override void Enter()
    {
        base.Enter();
        gameProperties = UpdateGamePropertiesScr.UpdateGameProperties(gamePropertiesAccessor.Value);
        for (int i = 0; i < gameProperties.playerProperties.gameProgress.Count; i++)
        {
            if (gameProperties.playerProperties.gameProgress[i].careerId == careerId)
            {
                
                var playerCareer = gameProperties.playerProperties.gameProgress[i];
                // battleId and subBattleIndex are copied from selectedBattle, and pathID is taken
                // from GetCareerGameProgress for the same career.
                playerCareer.completeBattle.battleId = gameProperties.playerProperties.selectedBattle.battleId;
                playerCareer.completeBattle.subBattleIndex = gameProperties.playerProperties.selectedBattle.subBattleIndex;
                playerCareer.pathID = gameProperties.GetCareerGameProgress(careerId).pathID;
                gameProperties.playerProperties.gameProgress[i] = playerCareer;
            }
        }
        // The edited properties replace the shared GameProperties before SaveData writes them and
        // Refresh updates the accessor.
        Singleton<GameLocalDataInfo>.Instance.GameProperties = gameProperties;
        Singleton<QSaveSingleton>.Instance.SaveData();
        gamePropertiesAccessor.Refresh();
        StartCoroutine(EnterChoiceLevelUI());
        MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.Win);
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void End()
    {
    }
    IEnumerator EnterChoiceLevelUI()
    {
        Debug.LogError("等待1S");
        // The popup closes 0.2 seconds after Enter, by which time the SDK Win event has already
        // been recorded.
        yield return new WaitForSeconds(0.2f);
        MonoSingleton<QUISingleton>.Instance.ClosePopupPanel();
    }
}

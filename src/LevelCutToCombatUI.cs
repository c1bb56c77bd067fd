/*
 * Short transition popup before combat. Enter sets CombatUI's static flag and starts two timers in
 * parallel. One plays the combat-start sound after 0.3 s; the other closes the popup after 1.1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelCutToCombatUI : QUIPanel
{
    public override void Init()
    {

    }
    public override void Enter()
    {
        base.Enter();
        StartCoroutine(AudioPlay());
        CombatUI.isOpenLevelCutToCombatUI = true;
        StartCoroutine(CloseThisUI());
    }

    IEnumerator AudioPlay()
    {
        yield return new WaitForSeconds(0.3f);
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.CombatStart);
    }

    IEnumerator CloseThisUI()
    {
        yield return new WaitForSeconds(1.1f);
        MonoSingleton<QUISingleton>.Instance.ClosePopupPanel();
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void End()
    {

    }

 
}

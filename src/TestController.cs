/*
 * A MonoBehaviour that subscribes to the player buff effect event on Start and logs each effect,
 * and that can raise an equipment-used event from TestAction. It also has a handler that logs
 * battle victory, its reward or defeat.
 */
using System;
using UnityEngine;

public class TestController : MonoBehaviour
{
    void Start(){
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.PlayerBuffEffect.ToString(), HandlePlayerBuffEffect);
    }
    
    public void TestAction(){
        // Raised with no sender, for equipment 1 with a second argument of 0.
        EquipmentUseEventArgs e = new EquipmentUseEventArgs(1, 0);
        Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.EquipmentBeUsed.ToString(), null, e);
    }

    void HandleBattleEndEvent(object sender, System.EventArgs e){
        // The handler expects a BattleEndSettleEvent; for any other argument type the as-cast
        // gives null.
        BattleEndSettleEvent ee = e as BattleEndSettleEvent;
        if(ee.isBattleVistory){
            // An empty reward leaves lifeRecover out of the check, so a win that only recovers
            // life logs as having no reward.
            if(ee.battleReward.IsEmpty()) {
                Debug.Log("战斗胜利，没有奖励。");
            }
            else {
                    Debug.Log("战斗胜利，获得奖励: " + ee.battleReward);
            }
        }
        else{
            Debug.Log("战斗失败!!!");
        }
    }

    void HandlePlayerBuffEffect(object sender, System.EventArgs e){
        BuffEffectEvent buffEffectEvent = e as BuffEffectEvent;
        // Equipment sources add their own log line, while the buff icon line is logged for every
        // source.
        if(buffEffectEvent.buffSourceType == BuffSourceType.Equipment){
            Debug.Log("播放装备生效动画: " + buffEffectEvent.buffSourceId);
        }
        Debug.Log("buff生效，播放buff图标动画");
    }
}

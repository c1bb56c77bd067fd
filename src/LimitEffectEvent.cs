/*
 * Event data naming a monster card instance, the buff type that limits it, and an animation time
 * that defaults to 1 when omitted.
 */
using System;
public class LimitEffectEvent : EventArgs {
    public readonly int monsterCardInstanceId;
    public readonly BuffType buffType;
    public readonly float animTime;

    public LimitEffectEvent(int monsterCardInstanceId, BuffType type, float animTime = 1f) {
        this.monsterCardInstanceId = monsterCardInstanceId;
        this.buffType = type;
        this.animTime = animTime;
    }


}

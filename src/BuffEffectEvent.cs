/*
 * Event data naming a buff instance and its source, given as a source type plus a source id. All
 * three fields are readonly and set once by the constructor, and ToString joins them into one line
 * for logging.
 */
using UnityEngine;
using System;

public class BuffEffectEvent : EventArgs
{
    public readonly int buffInstancId;
    public readonly BuffSourceType buffSourceType;
    public readonly int buffSourceId;
    
    public BuffEffectEvent(int buffInstanceId,BuffSourceType buffSourceType,int buffSourceId)
    {
        this.buffInstancId = buffInstanceId;
        this.buffSourceType =buffSourceType;
        this.buffSourceId = buffSourceId;
    }
    public override string ToString()
    {
        return "BuffEffectEvent: buffInstanceid=" + buffInstancId + " buffSourceType=" + buffSourceType + " buffSourceId=" + buffSourceId;
    }
}

/*
 * Event data carrying the round type the battle has changed to.
 */
using System;
public class RoundStageChangeEvent : EventArgs
{
    public readonly RoundType roundType;
    public RoundStageChangeEvent(RoundType roundType)
    {
        this.roundType = roundType;
    }
}

/*
 * Event data holding one readonly changed life value, set at construction.
 */
using System;
public class CurLifeChangeEvent : EventArgs {
    public readonly int changedLife;
    public CurLifeChangeEvent(int lifeValue)
    {
        changedLife = lifeValue;
    }
}

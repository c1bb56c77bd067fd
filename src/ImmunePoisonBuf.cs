/*
 * Hidden enhance buff that refuses any buff of type Poison while it is present.
 * BuffManager.OnBuffWillAdd asks it before each add; it refuses Poison, sends its effect event,
 * and lets every other type through. It does nothing on attach or removal, and it overrides no
 * hook that consumes it.
 */
using UnityEngine;

/// <summary>
/// 免疫中毒效果
/// </summary>
public class ImmunePoisonBuf : Buff
{
    
    public ImmunePoisonBuf():base(BuffType.ImmunePoison, 1, BuffEffectType.Properties, BuffEnhanceType.Enhance)
    {
        this.ShowIcon = false;
    }

    public override Buff CloneSelf()
    {
        return new ImmunePoisonBuf();
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
    }

    protected override void OnRemove(BuffTaker taker)
    {
    }

    public override bool OnBuffWillAdd(BuffTaker taker,Buff buff)
    {
        if (buff.Properties.type==BuffType.Poison)
        {
            Debug.Log("免疫中毒");
            this.SendEffectEvent(taker);
            return false;
        }

        return true;
    }
}

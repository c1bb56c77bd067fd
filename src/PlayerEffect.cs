/*
 * Abstract base for player effects. It holds the effect type given at construction and a source
 * type and id set through SetSource. Subclasses implement Apply, which adds their results to the
 * passed payload and returns it.
 */
using System;
using UnityEngine;

/// <summary>
/// 自身的基类
/// </summary>
public abstract class PlayerEffect {

    public PlayerEffect(PlayerEffectType Type) {
        this.Type = Type;
    }

    public PlayerEffectType Type { get; private set; }

    public BuffSourceType SourceType { get; private set; }

    public int SourceId { get; private set; }

    public void SetSource(BuffSourceType sourceType, int sourceId) {
        SourceType = sourceType;
        SourceId = sourceId;
    }

    /// <summary>
    /// 当为自身时，应用的方法
    /// </summary>
    public abstract PlayerEffectUsePayload Apply(PlayerEffectUsePayload effectUsePayload);
}

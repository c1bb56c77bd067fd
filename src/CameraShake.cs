/*
 * Shakes the main camera's position for duration seconds with the given strength, through DOTween.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 震动主摄像机，结束后回到原位。
/// </summary>
public class CameraShake
{
    public static void ShakeFor(float duration, int strength)
    {
        Camera.main.transform.DOShakePosition(duration, strength);
    }
}

using UnityEngine;

/// <summary>
/// 怪兽词条描述对话框的Size
/// </summary>
public enum MonsterFeatureMessageDialogSize
{
    /// <summary>
    /// None is 0, the default, for a feature with no dialog.
    /// </summary>
    None = 0,
    Small = 1,
    Large = 2,
}

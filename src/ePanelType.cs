using UnityEngine;

/// <summary>
/// Panel类型
/// </summary>
public enum ePanelType
{
    Window = 0,
    Popup = 1,
    /// <summary>
    /// None comes last, so adding a kind before it changes None's number.
    /// </summary>
    None = 2,
}

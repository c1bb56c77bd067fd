using UnityEngine;

/// <summary>
/// 界面显示的语言类型
/// </summary>
public enum eLanguageType
{
    English = 0,
    Chinese = 1,
    /// <summary>
    /// None comes after the languages, so adding a language before it changes None's stored number.
    /// </summary>
    None = 2,
}

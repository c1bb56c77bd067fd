using UnityEngine;

/// <summary>
/// Serializable so Unity can store settings; a default string language is null.
/// </summary>
[System.Serializable]
public struct SystemSettings
{
    public bool musicVolumnOn; //声音开或关
    public bool effectVolumnOn; //音效开或关
    public bool notificationOn;//推送开或关
    /// <summary>
    /// Stored as a string, not as eLanguageType.
    /// </summary>
    public string selectedLanguage;//选中的语言
    public bool openNoviceGuideUI;//是否开启新手教程
    public bool onceClickPauseButton;//玩家是否点击过暂停按钮
    public bool onceClickHelpButton;//玩家是否点击过帮助按钮
}

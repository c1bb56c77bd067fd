using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Define all the path of the UIPrefabs.
/// If add a new prefab, need add the path to the list, otherwise, it can't be find.
/// </summary>
public static class QUIName
{
    /// <summary>
    /// Paths carry no file extension. Keep one entry per screen prefab, because lookups only see
    /// what this list holds.
    /// </summary>
    public static List<string> AllPath = new List<string>()
        {
        "Prefabs/UI/MainUI",
        "Prefabs/UI/GamingUI",
        "Prefabs/UI/CombatUI",
        "Prefabs/UI/EquipUI",
        "Prefabs/UI/ChoiceLevelUI",
        "Prefabs/UI/GameOverUI",
        "Prefabs/UI/ChooseCareerUI",
        "Prefabs/UI/SettingUI",
        "Prefabs/UI/PropertiesRewardsUI",
        "Prefabs/UI/EquipmentRewardsUI",
        "Prefabs/UI/OrganicFarmRushUI",
        "Prefabs/UI/NoviceGuideUI",
        "Prefabs/UI/LevelCutToCombatUI"
    };



}

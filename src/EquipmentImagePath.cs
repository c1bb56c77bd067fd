/*
 * Builds four static lookup tables that tie integer ids to sprite resource paths and to sprite
 * names, for two reward kinds: equipment and card groups. Each table stays null until its Init
 * method runs. Every Init call replaces its table with a fresh dictionary, so calling one twice
 * does not raise a duplicate-key error. Each name is the last segment of the matching path. That
 * lets the reward panel load a sprite by id and later turn the loaded sprite's name back into the
 * same id.
 */
using System.Collections.Generic;
using UnityEngine;

public static class EquipmentImagePath
{
    /// <summary>
    /// Equipment sprite paths are keyed 0 to 13. Keys 1 to 11 have matching entries in
    /// equipmentRewardsimageName, while 0, 12 and 13 do not, so a sprite loaded from those three
    /// matches no equipment name.
    /// </summary>
    public static Dictionary<int, string> equipmentRewardsimagePath;
    /// <summary>
    /// Card group sprite paths are keyed 1 to 9, the same keys as cardGroupRewardsimageName.
    /// </summary>
    public static Dictionary<int, string> cardGroupRewardsimagePath;
    public static Dictionary<int, string> equipmentRewardsimageName;
    public static Dictionary<int, string> cardGroupRewardsimageName;
    public static void InitequipmentRewardsEquipmentPath()
    {
        equipmentRewardsimagePath = new Dictionary<int, string>();
        equipmentRewardsimagePath.Add(0, "Image/Equip/Null");
        equipmentRewardsimagePath.Add(1, "Image/Equip/Armor/LuZhePF");
        equipmentRewardsimagePath.Add(2, "Image/Equip/Armor/PanJunDP");
        equipmentRewardsimagePath.Add(3, "Image/Equip/Armor/GuiYiPF");
        equipmentRewardsimagePath.Add(4, "Image/Equip/Armor/YouLongPJ");
        equipmentRewardsimagePath.Add(5, "Image/Equip/Accessories/GuangYaoSZ");
        equipmentRewardsimagePath.Add(6, "Image/Equip/Accessories/ShiXinZheJZ");
        equipmentRewardsimagePath.Add(7, "Image/Equip/Accessories/AnLingDZ");
        equipmentRewardsimagePath.Add(8, "Image/Equip/Goods/LiLiangHJ");
        equipmentRewardsimagePath.Add(9, "Image/Equip/Goods/DuYaoGuan");
        equipmentRewardsimagePath.Add(10, "Image/Equip/Goods/BuWenDingHHW");
        equipmentRewardsimagePath.Add(11, "Image/Equip/Goods/FuHuaZY");
        equipmentRewardsimagePath.Add(12, "Image/Equip/Lock");
        equipmentRewardsimagePath.Add(13, "Image/Equip/Null1");
    }
    public static void InitcardGroupRewardsEquipmentPath()
    {
        cardGroupRewardsimagePath = new Dictionary<int, string>();
        cardGroupRewardsimagePath.Add(1, "Image/Equip/Talent/talent-Combat");
        cardGroupRewardsimagePath.Add(2, "Image/Equip/MainHand/weapon-SingleHandDagger");
        cardGroupRewardsimagePath.Add(3, "Image/Equip/OffHand/weapon-EmptyHanded");
        cardGroupRewardsimagePath.Add(4, "Image/Equip/Talent/talent-SinisterStrike");
        cardGroupRewardsimagePath.Add(5, "Image/Equip/Talent/talent-Assassinate");
        cardGroupRewardsimagePath.Add(6, "Image/Equip/MainHand/weapon-Dagger");
        cardGroupRewardsimagePath.Add(7, "Image/Equip/MainHand/weapon-AtrocityDagger");
        cardGroupRewardsimagePath.Add(8, "Image/Equip/OffHand/weapon-Luna");
        cardGroupRewardsimagePath.Add(9, "Image/Equip/OffHand/weapon-Hval");
    }
    public static void InitequipmentRewardsEquipmentName()
    {
        equipmentRewardsimageName = new Dictionary<int, string>();
        // Keys 1 to 4 are in the Armor folder, 5 to 7 in Accessories and 8 to 11 in Goods,
        // mirroring the path table.
        equipmentRewardsimageName.Add(1, "LuZhePF");
        equipmentRewardsimageName.Add(2, "PanJunDP");
        equipmentRewardsimageName.Add(3, "GuiYiPF");
        equipmentRewardsimageName.Add(4, "YouLongPJ");

        equipmentRewardsimageName.Add(5, "GuangYaoSZ");
        equipmentRewardsimageName.Add(6, "ShiXinZheJZ");
        equipmentRewardsimageName.Add(7, "AnLingDZ");

        equipmentRewardsimageName.Add(8, "LiLiangHJ");
        equipmentRewardsimageName.Add(9, "DuYaoGuan");
        equipmentRewardsimageName.Add(10, "BuWenDingHHW");
        equipmentRewardsimageName.Add(11, "FuHuaZY");
    }

    public static void InitcardGroupRewardsEquipmentName()
    {
        cardGroupRewardsimageName = new Dictionary<int, string>();
        //玩家装备栏名称
        cardGroupRewardsimageName.Add(1, "talent-Combat");//战斗天赋
        cardGroupRewardsimageName.Add(2, "weapon-SingleHandDagger");//单手短剑
        cardGroupRewardsimageName.Add(3, "weapon-EmptyHanded");//空手
        cardGroupRewardsimageName.Add(4, "talent-SinisterStrike");//影袭天赋
        cardGroupRewardsimageName.Add(5, "talent-Assassinate");//刺杀天赋
        cardGroupRewardsimageName.Add(6, "weapon-Dagger");//匕首
        cardGroupRewardsimageName.Add(7, "weapon-AtrocityDagger");//残暴匕首
        cardGroupRewardsimageName.Add(8, "weapon-Luna");//月亮祝福
        cardGroupRewardsimageName.Add(9, "weapon-Hval");//瓦尔巴拉的荣光
    }
}

/*
 * Holds the display names of each equipment category's child items as static lists. The accessory,
 * armor and goods lists begin with an extra 空 entry, while the talent, main hand and off hand
 * lists do not.
 */
using System.Collections.Generic;
using UnityEngine;

public static class EquipName
{
   public static List<string> TalentChildrenName = new List<string> { "战斗天赋","影袭天赋","刺杀天赋"};//天赋类子装备
     public static List<string> MainHandChildrenName = new List<string> { "单手短剑","匕首","残暴匕首" };//主手类子装备
    public static List<string> OffHandChildrenName = new List<string> { "空手","橡木盾", "短弓" };//副手类子装备
    public static List<string> AccessoriesChildrenName = new List<string> { "空","光耀手镯", "蚀心者的戒指", "暗灵吊坠" };//饰品类子装备
    public static List<string> ArmorChildrenName = new List<string> { "空", "旅者披风", "叛军斗篷", "诡谲披风", "幼龙皮甲" };//护甲类子装备
    public static List<string> GoodsChildrenName = new List<string> { "空", "力量号角", "毒药罐", "不稳定化合物", "腐化之源" };//道具类子装备
}

/*
 * Folder prefixes ending in a slash, to be joined with an image file name.
 */
using UnityEngine;

public class CardPath  {
    public const string handCardTexPath = "Image/HandCard/";//手牌

    public const string handCardBGTexPath = "Image/HandCard/Kind/";

    public const string monsterCardTexPath = "Image/Monster/";//敌牌

    public const string monsterCardParentTexPath = "Image/Monster/BG/";//牌背面
}

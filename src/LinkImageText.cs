using UnityEngine.UI;

/// <summary>
/// 卡牌描述用的文本组件。
/// </summary>
public class LinkImageText : Text
{
}

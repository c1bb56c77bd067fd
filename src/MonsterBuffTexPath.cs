/*
 * Icon paths for buffs placed on monsters, kept in the Image/buff/Monster folder.
 */
using UnityEngine;

public class MonsterBuffTexPath  {

    public  const string slowRoundTexPath = "Image/buff/Monster/b_Slow";//减速贴图路径

    public const string giddyRoundTexPath = "Image/buff/Monster/b_Giddy";//眩晕贴图路径

    public const string doubtRoundTexPath = "Image/buff/Monster/b_Doubt";//困惑贴图路径
}

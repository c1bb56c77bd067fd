/*
 * String constants naming buff icon images under Image/buff, plus a fallback path used when an
 * icon is missing.
 */
using UnityEngine;

public class BuffTexPath {

	public  const string BuffNullTexPath="Image/buff/b_BuffNull";//缺失贴图路径

    public const string DistanceTexPath="Image/buff/b_Distance";//距离贴图路径

	public  const string BleedingRoundTexPath="Image/buff/b_Bleeding";//流血贴图路径

	public  const string BurnRoundTexPath="Image/buff/b_Burn";//灼烧贴图路径

	public  const string PoisoningRoundTexPath="Image/buff/b_Poisoning";//中毒贴图路径

    public  const string WeakRoundTexPath="Image/buff/b_Weak";//虚弱贴图路径

    

	

}

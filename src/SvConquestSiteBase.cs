using System;
using LitJson;
using UnityEngine;

//占拠戦基地情報マスタ
[Serializable]
public class SvConquestSiteBase
{	
	//基地ID
	public int base_id;                       

	//有効Tier
	public int enable_tier_from;             
}

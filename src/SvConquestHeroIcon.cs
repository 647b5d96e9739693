using System;

// ヒーローアイコンのレスポンスデータ
[Serializable]
public class SvConquestHeroIcon
{
	// ヒーローID
	public int hero_id;              
	
	// ヒーローのレベル
	public int hero_level;           
	
	// ヒーローのレアリティ
	public int hero_rarity;   
	
	// ヒーローの覚醒値
	public int hero_awakening;          
	
	// ヒーローの再就職レベル
	public int hero_job_level;          
}

using System;

// 占拠戦攻撃基地レスポンスデータ
[Serializable]
public class ConquestMapHubAttackData
{
	// 基地番号
    public int base_no;         
		
	// 基地レベル
    public int base_level;    
		
	// 撃破したかどうか
    public int is_destroyed;       
		
	// 出現ヒーロー数
    public int hero_num;     
}

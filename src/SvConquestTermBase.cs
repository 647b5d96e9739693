using LitJson;
using UnityEngine;
using System;

// 基底情報
[Serializable]
public class SvConquestTermBase
{
	// ターム ID
	public int term_id;

	// 事前準備開始時間
	public long provision_start_time;

	// 攻める準備が終わり、戦の準備（事前更新）可能になる時間
	public long provision_end_time;

	// 大海戦開始日時
	public long battle_start_time;

	// 出撃可能な最後の時間
	public long last_sally_time;

	// これより前の依頼が終わればターム終了（事前更新）とする日時
	public long battle_end_time;
	
	// 結果公開開始日時
	public long result_start_time;  

	// 結果公開終了日時
	public long result_end_time;
	
	// 占拠値
	public int max_conquest_point;
}

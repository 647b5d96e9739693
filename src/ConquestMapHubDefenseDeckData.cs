using System;
using UnityEngine;

// 占拠戦防衛艦隊ヒーローデータクラス
[Serializable]
public class ConquestMapHubDefenseDeckData
{
	// 基地番号
	public int base_no;                
	
	// 基地レベル
	public int base_level;      
	
	// 出現ヒーロー数
	public int hero_num;      
	
	// 必要金
	public int req_gold;           
	
	// 必要占拠素材
	public int req_conquest_material;          
	
	// 防衛艦隊データ
	public SvSortieShipData[] defense_deck;     
	
	// 占拠戦後艦隊詳細開放済みか（デフェンス編成で使用、1=開放済み,0=未開放）
	public int is_deck_enable;                 
}

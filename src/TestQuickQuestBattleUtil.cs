/*
 * Runs a quest battle through the server without playing it. StartQuestBattle builds the player's
 * side into GameWork.s_btl_start_data through BtlStart, keeps the ship order in fields and sends
 * the start request. EndQuestBattle then sends the end request, built from the start response's
 * enemy ships and the same stored ship ids. The overloads without a callback store each response
 * and set connect_ok, exposed as get_responsed. Callers that pass their own callback get the
 * response directly, and the fields stay untouched. The end call relies on the start response and
 * on the ids stored by the start call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TestQuickQuestBattleUtil : MonoBehaviour 
{
	private long[] user_ship_id;
	private long[] user_hero_id;
	private int[] sortie_index;
	private int helper_id;
	
	private GameStartQuestBattleResponse start_quest_resp;
	private GameEndQuestBattleResponse end_quest_resp;
	private bool connect_ok;
	private ConnectBase m_Connector = new ConnectBase();

	public bool get_responsed
	{
		get { return this.connect_ok; }
	}

	public GameStartQuestBattleResponse start_battle_response
	{
		get { return this.start_quest_resp; }
	}

	public GameEndQuestBattleResponse end_battle_response
	{
		get { return this.end_quest_resp; }
	}

//==============================================
	public void StartQuestBattle (int quest_id , SvShipAllData[] entry_ship , System.Action< bool, ServerWebResponse> callback_method){
		connect_ok = false;
		start_quest_resp = null;

		// Replaces the shared battle start data before filling in player slot 0 from entry_ship.
		GameWork.s_btl_start_data = new BtlStartData();
		
		BtlStart.SetPlayerData(out GameWork.s_btl_start_data.player_data[0], entry_ship, "PLAYER", Vector3.zero, 0, null);
		
		// These out values stay in fields because EndQuestBattle sends user_ship_id again.
		BtlStart.SetPlayerOrder(out user_ship_id, out user_hero_id, out sortie_index,out helper_id);
		
		m_Connector.Request(
			GameStartQuestBattleRequest.Create(
				quest_id,
				m_Connector.GetUnderScoreString(user_ship_id),
				m_Connector.GetUnderScoreString(sortie_index),
				helper_id,
				null),
			callback_method
		);
	}

	public void StartQuestBattle (int quest_id , SvShipAllData[] entry_ship){
		this.StartQuestBattle(quest_id,entry_ship,this.CallbackStartQuestBattle);
	}

	private void CallbackStartQuestBattle(bool success , ServerWebResponse response){
		if (success) {
			start_quest_resp = response as GameStartQuestBattleResponse;
			connect_ok = true;
		}
	}

//==============================================

	public void EndQuestBattle (){
		this.EndQuestBattle(this.start_quest_resp,this.CallbackEndQuestBattle);
	}
	public void EndQuestBattle(GameStartQuestBattleResponse start_quest_resp,System.Action< bool, ServerWebResponse> callback_method){

		// Returns without a request, so the callback never runs and connect_ok stays false.
		if (start_quest_resp == null) {
			Debug.LogWarning("終了させるクエスト情報がありません");
			return;
		}
		
		//==================================
		//クエスト終了
		//==================================
		
		//start時のレスポンスから取得
		long quest_battle_id = start_quest_resp.quest_battle_id;
		
		//episode_typeは普通か夜戦かの選択
		int episode_type = 1;
		
		//result_typeは0=負け,1=勝ち,2=引き分け
		int result_type = 3;
		int enemy_count_defeated = 100;
		int max_combo_count = 200;
		
		// Each damage rate list carries a single 0 value.
		float[] damage_taken_rate = new float[]{0f};
		float[] damage_rate = new float[]{0f};
		
		SvShipAllData[] ships = start_quest_resp.enemy_ships;

		//ドロップアイテムの数を算出
		int gift_flags = CountDropItem(ships);

		int wMVP = 0;

		List<long> enemy_ship_ids = new List<long>();
		List<int> enemy_ship_levels = new List<int>();
		List<int> enemy_hero_ids = new List<int>();
		List<int> enemy_hero_levels = new List<int>();
		
		// Ship lists get one entry per ship; hero lists get one per soldier. For example, 2 ships
		// with 3 soldiers each give 2 ship entries and 6 hero entries.
		foreach(SvShipAllData elem in ships)
		{
			enemy_ship_ids.Add((long)elem.ship_id);
			enemy_ship_levels.Add(elem.level);
			
			foreach(SvSoldierTeamObj elem2 in elem.soldiers)
			{
				enemy_hero_ids.Add(elem2.hero.hero_id);
				enemy_hero_levels.Add(elem2.hero.level);
			}
		}

		// The lists are built before this check, but with no common URL no request is sent and the
		// callback is not called.
		if (NetworkContext.commonURL == string.Empty)
		{
			return;
		}
		
		m_Connector.Request(
			GameEndQuestBattleRequest.Create(
				quest_battle_id,
				episode_type, 
				result_type, 
				enemy_count_defeated, 
				max_combo_count, 
				m_Connector.GetUnderScoreString(user_ship_id),
				m_Connector.GetUnderScoreString(damage_taken_rate),
				m_Connector.GetUnderScoreString(damage_rate),
				m_Connector.GetUnderScoreString(enemy_ship_ids.ToArray()),
				m_Connector.GetUnderScoreString(enemy_ship_levels.ToArray()),
				m_Connector.GetUnderScoreString(enemy_hero_ids.ToArray()),
				m_Connector.GetUnderScoreString(enemy_hero_levels.ToArray()),
				gift_flags,
				wMVP,
				0 , //絆ゲットの値
				string.Empty,
				string.Empty,
				string.Empty),
			callback_method
		);
	}

	private void CallbackEndQuestBattle(bool success,ServerWebResponse response){
		if (success) {
			end_quest_resp = response as GameEndQuestBattleResponse;
			connect_ok = true;
		}
	}
	/// <summary>
	/// Adds is_drop of each ship and of every soldier's hero. One ship with is_drop 1 and heroes
	/// with 0 and 1 gives 2; an empty array gives 0.
	/// </summary>
	public int CountDropItem(SvShipAllData[] ships){
		int drop_count = 0;

		foreach (SvShipAllData elem in ships) {
			drop_count += elem.is_drop;
			foreach (SvSoldierTeamObj elem2 in elem.soldiers) {
				drop_count += elem2.hero.is_drop;
			}
		}

		return drop_count;
	}
}

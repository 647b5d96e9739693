/*
 * Plays one PvP battle against the server as a chain of requests on one ConnectBase. Each callback
 * starts the next step: ready, consume cost, start, then end. PvPOneBattlePlay resets the flags
 * and starts IPvPOneBattlePlay, which polls m_PvPBatlleRequestFinish until the end request
 * succeeds. It then either sets m_Done directly or first reloads user data. The result value
 * passes from the entry call to PvPBattleFinish through m_result. A failed ready or end step, or a
 * failed cost step after IntegrationTest.Fail, leaves isDone false.
 */
using UnityEngine;
using System.Collections;

public class TestPvPBattleUtil : MonoBehaviour 
{
	bool m_Done = false;
	bool m_PvPBatlleRequestFinish = false;
	int m_result = 1;
	public bool isDone
	{
		get { return m_Done; }
	}

	private ConnectBase m_Connector = new ConnectBase();
	public GameReadyPvPBattleResponse matching_resp = null;
	public GameStartPvPBattleResponse battle_resp = null;
	public long m_quest_battle_id;
	SvPvPBattleData opponent_data = null;

	public void PvPOneBattlePlay(int resut = 1, bool user_data_update = true)
	{
		UnityEngine.Debug.Log("------PvPOneBattlePlay------");
		m_Done = false;
		m_PvPBatlleRequestFinish = false;
		StartCoroutine(IPvPOneBattlePlay(resut , user_data_update));
	}

	public IEnumerator IPvPOneBattlePlay(int result , bool user_data_update)
	{
		if (NetworkContext.commonURL == string.Empty)
		{
			Debug.LogWarning("NetworkContext.commonURL 初期化できていない");
			yield break;
		}
			
		m_result = result;
		// ReadyPvPBattle only sends the request and returns after one frame, so the loop below
		// does the waiting for the whole callback chain.
		yield return StartCoroutine(ReadyPvPBattle ());

		while (!m_PvPBatlleRequestFinish)
		{
			yield return null;
		}

		// With user_data_update false, isDone becomes true without refreshing UserDataManager.
		if(user_data_update)
			StartCoroutine(IGetUserData());
		else
			m_Done = true;

	}

	public IEnumerator ReadyPvPBattle () 
	{
		m_Connector.Request(
			GameReadyPvPBattleRequest.Create(0 , 0 , 0 ) ,
			this.CallBackReadyPvPBattle);

		yield return null;

	}

	void CallBackReadyPvPBattle(bool success, ServerWebResponse response)
	{
		if (success) {
			matching_resp = response as GameReadyPvPBattleResponse;
			StartCoroutine (PvPBattleCost ());
		}

	}

	public IEnumerator PvPBattleCost()
	{
		m_Connector.Request(
			GameConsumePvPCostRequest.Create(0),
			CallBackPvPBattleCost);

		yield return null;
	}

	void CallBackPvPBattleCost(bool success, ServerWebResponse response)
	{
		if (success)
		{
			StartCoroutine (StartPvPBattle ());
		} 
		else {
			IntegrationTest.Fail(this.gameObject, "通信失敗:CallBackPvPBattleCost" );
		}
	}

	public IEnumerator StartPvPBattle()
	{
		//対人戦開始・終了
		long first_key = LinqWrapper.Linq.First(UserDataManager.Ships.Keys);

		//==================================
		//PvP
		//==================================
		m_Connector.Request(
			GameStartPvPBattleRequest.Create(0 , 0 , first_key.ToString() , "1" , 0 , new int[]{}) ,
			this.CallbackStartPvPBattle);

		yield return null;
	}

	void CallbackStartPvPBattle(bool success, ServerWebResponse response)
	{
		battle_resp = response as GameStartPvPBattleResponse;
		// The server's pvp_battle_id is passed on as the battle id for the end request.
		StartCoroutine (PvPBattleFinish (m_result , battle_resp.pvp_battle_id));
	}

	public IEnumerator PvPBattleFinish(int result,long quest_battle_id = 0)
	{
		// Reads from battle_resp, so CallbackStartPvPBattle must have stored it before this runs.
		SvPvPBattleData opponent_data = battle_resp.opponent_data;

		// m_quest_battle_id is written only when the id argument is 0, and the request still sends
		// the argument itself.
		if (quest_battle_id == 0) {
			m_quest_battle_id = battle_resp.pvp_battle_id;
		} 
		// Each list joins one value per opponent ship in the same order. The hero columns take the
		// first soldier of each ship, so every ship needs at least one soldier.
		m_Connector.Request(
		                    GameEndPvPBattleRequest.Create(
			quest_battle_id,
			result,
			1,
			100,
			100,
			100,
			string.Empty , 
			m_Connector.GetUnderScoreString(LinqWrapper.Linq.ToArray(LinqWrapper.Linq.Select(opponent_data.ships, (SvShipAllData elem) => elem.key))),
			m_Connector.GetUnderScoreString(LinqWrapper.Linq.ToArray(LinqWrapper.Linq.Select(opponent_data.ships, (SvShipAllData elem) => elem.level))),
			m_Connector.GetUnderScoreString(LinqWrapper.Linq.ToArray(LinqWrapper.Linq.Select(opponent_data.ships, (SvShipAllData elem) => elem.soldiers[0].hero.hero_id))),
			m_Connector.GetUnderScoreString(LinqWrapper.Linq.ToArray(LinqWrapper.Linq.Select(opponent_data.ships, (SvShipAllData elem) => elem.soldiers[0].hero.level))),
			string.Empty, //背景ID
			string.Empty, //背景part1のID
			string.Empty//背景part2のID
		),
		CallBackPvPBattleFinish
		);
		
		yield return null;
	}

	void CallBackPvPBattleFinish(bool success, ServerWebResponse response)
	{
		if (success)
		{
			m_PvPBatlleRequestFinish = true;
			UnityEngine.Debug.LogWarning("==== Battle Finish. ====");
		}
	}

	/*---------UserData取得・反映----------*/

	public IEnumerator IGetUserData()
	{
		m_Connector.Request(
			GameGetUserDataRequest.Create(),
			CallbackUserData);

		yield break;
	}
	/// <summary>
	/// Aborts any request still in flight, then drops the connector reference.
	/// </summary>
	protected void Destroy()
	{
		if (m_Connector != null && m_Connector.IsConnecting)
		{
			m_Connector.Abort();
		}
		m_Connector = null;
		
	}
	private void CallbackUserData(bool success, ServerWebResponse response)
	{
		if (success)
		{
			GameGetUserDataResponse res = response as GameGetUserDataResponse;

			// The local store is cleared first so it holds only what the server just returned.
			UserDataManager.Clear();
			UserDataManager.SetUserData(res.user_id,res.friend_code, res.user_data,true);
			TimeManager.ServerTime = res.server_time;

			m_Done = true;
		}
		else
		{
			IntegrationTest.Fail(this.gameObject , "UserDataが取得できませんでした");
		}
	}

}

/*
 * Checks PvP matchmaking against prepared players. TestMethod logs in ten times; on each pass it
 * sets a level of 20 or more, plays one PvP battle, changes the ranking point to between 910 and
 * 1000, and reads the point back from the ranking. It then logs in again with a higher level, gems
 * and 500 points, and sends ten matching requests with ready counts 0 to 9, logging each
 * opponent's user id. Every helper call is awaited through its isDone flag, and matching replies
 * arrive in CallbackReadyPvPBattle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LinqWrapper;
using UnityEngine;

 /**
  * PvP 適正マッチ試験
  * プレイヤーのレベルと、プレイヤーのポイントを動的に変化させ、
  * それに相応した対戦相手を検索できるよう実証。
  */
public class PvPMatchingCheck : MonoBehaviour {
	bool test_finish;

	// フラグの初期化
	bool m_done = false;

	// 通信対戦用のレスポンス
	GameReadyPvPBattleResponse resp = null;

	bool test_result = true;

	// 通信用コネクタ
	ConnectBase m_Connector = new ConnectBase();

	// Use this for initialization
	void Start () {
		StartCoroutine ("TestMethod");
	}
	
	// Update is called once per frame
	void Update () {
		if (test_finish) {
			Debug.Log ("TEST FINISH!");
			StopCoroutine ("TestMethod");
			
			IntegrationTest.Assert (gameObject, test_result, "Test is fails. check debug log. ");
		}
	}
	
	IEnumerator TestMethod () {
		TestNetWorkAccessor test_network_accessor = gameObject.AddComponent<TestNetWorkAccessor>();
		// 通信準備が完了するのを待つ
		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds(0.2f);
		}

		// テストユーティリティ取得
		TestUserDataUpdateUtil userdata_util = gameObject.AddComponent<TestUserDataUpdateUtil>();
		TestUserRankingUtil ranking_util = gameObject.AddComponent<TestUserRankingUtil>();
		TestPvPBattleUtil pvp_util = gameObject.AddComponent<TestPvPBattleUtil>();
		
		// 疑似データ用のリスト
		List<user> user_list = new List<user>();
		// 疑似データ作成
		for(int i = 1; i <= 10; i++) {
			// ログイン
			yield return StartCoroutine(test_network_accessor.LoginCharenge());
			// レベル変更
			userdata_util.UpdateLevel(20 + (int)(UnityEngine.Random.value * 10));
			while (!userdata_util.isDone) {
				yield return null;
			}
			// PvPに1戦して初期ポイント付与
			pvp_util.PvPOneBattlePlay(1, true);
			while (!pvp_util.isDone) {
				yield return null;
			}
			// ポイント変更
			ranking_util.AddRankingPoint(UserDataManager.UserID, 900 + i * 10);
			while (!ranking_util.isDone) {
				yield return null;
			}
			ranking_util.GetRankingInfo();
			while (!ranking_util.isDone) {
				yield return null;
			}
			GameGetUserPvPRankingResponse ranking_resp = ranking_util.ranking_resp;
			// Reads the server's point for this user from near_players. If the user is not in that
			// list, the [0] access throws.
			SvRankingPlayer[] uesr_ranking = ranking_resp.near_players.Where ( j => j.user_id == UserDataManager.UserID ).ToArray();
			user u = new user();
			u.userid = UserDataManager.UserID;
			u.level = UserDataManager.Param.level;
			u.pvppoint = uesr_ranking[0].point;
			user_list.Add(u);
		}
		// 疑似データ作成完了

		yield return StartCoroutine(test_network_accessor.LoginCharenge());
		// レベルを上げ幅ありで上げ過ぎないようにしてみる
		userdata_util.UpdateLevel(30 + (int)(UnityEngine.Random.value * 10));
		while (!userdata_util.isDone) {
			yield return null;
		}
		// ダイヤつけて
		userdata_util.AddGem(10000);
		while (!userdata_util.isDone) {
			yield return null;
		}
		pvp_util.PvPOneBattlePlay(1, true);
		while (!pvp_util.isDone) {
			yield return null;
		}
		// 私の指定ポイントにして
		ranking_util.AddRankingPoint(UserDataManager.UserID, 500);
		while (!ranking_util.isDone) {
			yield return null;
		}
		ranking_util.GetRankingInfo();
		while (!ranking_util.isDone) {
			yield return null;
		}
		GameGetUserPvPRankingResponse my_ranking_resp = ranking_util.ranking_resp;
		SvRankingPlayer[] my_ranking = my_ranking_resp.near_players.Where ( j => j.user_id == UserDataManager.UserID ).ToArray();
		int ranking_point = my_ranking[0].point;
		Debug.Log("ranking_point : " + ranking_point);

		// テスト開始
		for(int i = 0; i < 10; i++)	
		{
			// Each request passes the loop index as ready_count.
			PvpMatching(i);
			if(!m_done)
			{
				yield return new WaitForSeconds(0.3f);
			}

			if(resp != null)
			{
				int user_id = resp.opponent_data[0].param.user_id;
				Debug.Log("user_id" + user_id);
			}
		}
		test_finish = true;
	}

	void PvpMatching(int ready_count) {
		// フラグの初期化
		m_done = false;
		// メッセージ
		Debug.Log("== matching ==");
		// PvPマッチング
		m_Connector.Request( GameReadyPvPBattleRequest.Create(0, ready_count, 3), CallbackReadyPvPBattle, false, true, null, null );
	}

	// PvPマッチング用コールバック
	void CallbackReadyPvPBattle( bool success, ServerWebResponse response ) {
		if(success) {
			// Keeps the reply in resp so the loop in TestMethod can read the opponent id.
			resp	=	response as GameReadyPvPBattleResponse;
			// 獲得した対戦相手情報を用いて設定
			Debug.Log("opponent_data" + resp.opponent_data[0].param.user_id);
			m_done = true;
		}
	}
}

/// <summary>
/// Record of one prepared player: user id, the PvP point read back from the ranking, and level.
/// </summary>
class user {
	public long userid;
	public int pvppoint;
	public int level;
}

/*
 * Measures how a landmark's level affects item drops. After granting gems and stamina, it runs
 * repeat_count skipped quest battles at the current landmark level, upgrades the landmark ten
 * times, then runs the same number of battles again. TestMethod drives the whole run as one
 * coroutine and waits on each helper component's isDone or get_responsed flag before making the
 * next call. BattleSkip passes every battle's enemy ships to DropItemMeasurement, which adds them
 * into result_data under the landmark's level. OutLog prints those totals, and test_finish then
 * lets Update report the result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LandmarkEffectCathedralTest : MonoBehaviour {
	bool test_finish;
	bool connect_ok;
	bool test_result = true;
	public int repeat_count = 10;
	public int TargetLandmarkID = 17; // 大聖堂

	ConnectBase m_Connector = new ConnectBase();

	/// <summary>
	/// Holds one accumulator per landmark level, with 0 meaning the landmark is not owned; every
	/// battle fought at the same level adds into the same entry.
	/// </summary>
	Dictionary<int, ResultData> result_data = new Dictionary<int, ResultData>();

	/// <summary>
	/// Running totals for one landmark level: enemy_count counts ships plus their soldiers, and
	/// all_drop_item_cont counts those flagged with is_drop == 1.
	/// </summary>
	public class ResultData {
		public int landmark_level;
		public float coefficient;
		public int enemy_count;
		public int all_drop_item_cont;
		public int sp_item;
		public Dictionary<int, int> drop_item = new Dictionary<int, int>();

	}

	List<string[]> message = new List<string[]>();
	// Use this for initialization
	void Start () {
		StartCoroutine ("TestMethod");
	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame once test_finish is set. Stopping the coroutine by name works because
		// Start launched it with the string overload.
		if (test_finish) {
			Debug.Log ("TEST FINISH!");
			StopCoroutine ("TestMethod");

			IntegrationTest.Assert (gameObject, test_result, "Test is fails. check debug log. ");
		}
	}

	IEnumerator TestMethod () {
		gameObject.AddComponent<TestNetWorkAccessor>();
		// 通信準備が完了するのを待つ
		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds(0.2f);
		}
		// 戦闘を全部飛ばすのでスタミナとジェム課金
		TestUserDataUpdateUtil util = gameObject.AddComponent<TestUserDataUpdateUtil>();
		// ダイヤ付与
		util.AddGem(100000);
		// 終了を待つ
		while (!util.isDone) {
			yield return null;
		}
		// スタミナ付与
		util.UpdateStamina(100000);
		// 終了を待つ
		while (!util.isDone) {
			yield return null;
		}
		yield return TestNetWorkAccessor.TestWaitForSeconds (1.5f);

		// クエストを参照
		SvQuestAllData quest =	UserDataManager.Quests.First().Value;
		// lv1での測定
		yield return StartCoroutine(BattleSkip (quest, repeat_count));
		CheckUpgrateEffect();
		// 大聖堂のレベルアップ
		for (int i = 1; i <= 10; i++) {
			// Reuses one upgrade helper for all ten iterations and adds the component only on the
			// first pass.
			TestLandmarkUpgradeUtil land_util = gameObject.GetComponent<TestLandmarkUpgradeUtil>();
			if (land_util == null) {
				land_util = gameObject.AddComponent<TestLandmarkUpgradeUtil>();
			}
			connect_ok = false;
			// ランドマークのレベルアップ
			land_util.UpGradeLandmark(TargetLandmarkID);
			// Each upgrade must finish before the next request is sent, because isDone is the only
			// completion signal this loop polls.
			while (!land_util.isDone) {
				yield return new WaitForSeconds(0.3f);
			}
		}
		// レベル10での測定
		yield return StartCoroutine(BattleSkip (quest, repeat_count));
		CheckUpgrateEffect();
		// ログ出力
		OutLog();
		test_finish = true;
	}

	void DropItemMeasurement(SvShipAllData[] ships) {
		// 大聖堂を取得
		SvLandmarkAllData data = GetLandmarkInfo (TargetLandmarkID);
		// Level 0 stands for a landmark the user does not own, so battles fought before it is
		// owned get their own row.
		int level = 0;
		if (data != null) {
			level = data.level;
		}
		// result_dataに記録用データがあるかを確認
		ResultData result = null;
		if (result_data.ContainsKey(level)) {
			result = result_data [level];
		} else {
			// 記録用がなければ新規作成して格納
			result = new ResultData();
			result.landmark_level = level;
		}

		if (data != null) {
			// レベルごとの効果率を格納する
			SvLandmarkData data_mst = BaseDataManager.GetBaseData().landmarkList[data.landmark_id];
			// The level table is 0-based, so level 1 reads entry 0. The coefficient is rewritten
			// on every battle, always with the same value for that level.
			result.coefficient = data_mst.level [data.level - 1].coefficient;
		}
		// For example, one ship with three soldiers adds 4 to enemy_count and up to 4 to
		// all_drop_item_cont.
		foreach(SvShipAllData ship in ships) {
			// 敵の船がドロップしていれば記録する
			result.enemy_count++;
			if (ship.is_drop == 1) {
				result.all_drop_item_cont++;
			}

			// 敵の兵士がドロップしていれば記録する
			if (ship.soldiers.Length > 0) {
				foreach (SvSoldierTeamObj soldier in ship.soldiers) {
					result.enemy_count++;
					if (soldier.hero.is_drop == 1) {
						result.all_drop_item_cont++;
					}
				}
			}
		}
		// result_dataに記録用データを格納
		result_data[level] = result;
	}



	IEnumerator BattleSkip (SvQuestAllData quest, int repeat_count) {
		// Extends the accessor's time by 5 per battle, which is 50 for the default of 10 battles.
		TestNetWorkAccessor.ExtendTime (5 * repeat_count);
		// The stamina budget is 220 per battle, so 10 battles need 2200. The stamina maximum is
		// raised first when it is below that amount.
		int stamina_test_base = repeat_count * 11 * 20;
		TestUserDataUpdateUtil param_util = gameObject.AddComponent<TestUserDataUpdateUtil> ();
		// スタミナ上限値
		if (UserDataManager.Param.stamina_max < stamina_test_base) {
			param_util.UpdateStaminaMax (stamina_test_base);
			while (!param_util.isDone) {
				yield return new WaitForSeconds (0.3f);
			}
		}
		// スタミナ付与
		param_util.UpdateStamina (stamina_test_base);
		// 終了を待つ
		while (!param_util.isDone) {
			yield return new WaitForSeconds (0.3f);
		}

		int i = 0;
		while (i < repeat_count) {
			// 船は1隻でええやろ
			SvShipAllData[] ships = new SvShipAllData[1];
			// Sends the user's first ship on its own in every battle.
			ships [0] = UserDataManager.Ships.First ().Value;

			TestQuickQuestBattleUtil quick_battle_util = gameObject.AddComponent<TestQuickQuestBattleUtil>();
			// 戦闘開始
			quick_battle_util.StartQuestBattle (quest.quest_id, ships);
			// 終わるまで待つ
			while (!quick_battle_util.get_responsed) {
				yield return new WaitForSeconds (0.3f);
			}
			// ドロップアイテム計測
			DropItemMeasurement (quick_battle_util.start_battle_response.enemy_ships);
			quick_battle_util.EndQuestBattle ();
			// 終わるまで待つ
			while (!quick_battle_util.get_responsed) {
				yield return new WaitForSeconds (0.3f);
			}
			// 更新はしてあるけど就労とかは面倒なので
			connect_ok = false;
			// Reloads the full user data after each battle, so the next battle and the level
			// lookup in DropItemMeasurement both see the server's state.
			RequestUserData ();
			// 通信終了を待つ
			while (!connect_ok) {
				yield return null;
			}
			while (!UserDataManager.IsReady) {
				yield return new WaitForSeconds (0.3f);
			}
			i++;
		}

	}

	void RequestUserData() {
		connect_ok	=	false;
		m_Connector.Request( GameGetUserDataRequest.Create(), CallbackUserData );
		
	}
	
	/// <summary>
	/// On success, replaces the cached user data and server time, then releases the wait in
	/// BattleSkip.
	/// </summary>
	void CallbackUserData( bool success, ServerWebResponse response ) {
		if (success) {
			GameGetUserDataResponse userData	=	response as GameGetUserDataResponse;
			UserDataManager.SetUserData( userData.user_data );
			TimeManager.ServerTime	=	userData.server_time;
			
			connect_ok = true;
		}
	}

	/// <summary>
	/// Records the landmark level and coefficient as strings, or なし and 0 when the landmark is not
	/// owned.
	/// </summary>
	void CheckUpgrateEffect () {
		// 結果格納用変数の用意
		string[] result = new string[3];
		SvLandmarkAllData landmark =	GetLandmarkInfo(TargetLandmarkID);
		if (landmark != null) {
			// ここで得られたデータを記録
			result[0] = "" + landmark.level;
			SvLandmarkData data = BaseDataManager.GetBaseData().landmarkList[landmark.landmark_id];
			result [1] = "" + data.level [landmark.level - 1].coefficient;
		} else {
			result[0] = "なし";
			result [1] = "0";
		}

		// 記録用に追加
		message.Add (result);
	}

	SvLandmarkAllData GetLandmarkInfo (int landmark_id) {
		// 指定したIDを持つランドマークのデータを返却する
		// 持っていない場合はnullを返す
		foreach (SvLandmarkAllData data in UserDataManager.Landmarks.Values) {
			if (data.landmark_id == landmark_id) {
				return data;
			}
		}
		return null;
	}

	void OutLog() {
		string message = "大聖堂Lv\t効果率\tドロップ対象の敵\tドロップ数\n";
		// Prints a tab-separated table with one line for each level entry in result_data.
		foreach (ResultData result in result_data.Values) {
			message += result.landmark_level + "\t" + result.coefficient + "\t" + result.enemy_count + "\t" + result.all_drop_item_cont + "\t\n";
		}
		Debug.Log (message);
	}
	
}

/*
 * Checks that the landmark with ID 16 scales the hero experience gained from a quest battle. While
 * the landmark is absent from the user's landmarks, the gain from one battle is stored as
 * base_exp; the landmark is then upgraded ten times, with a battle after each upgrade. BattleSkip
 * snapshots the first hero's exp before fighting and reloads the user data afterwards.
 * CheckUpgrateEffect compares each gain with base_exp times the level coefficient and fails the
 * test when they differ by 1 or more, or when exp did not rise. OutLog prints the collected rows
 * before test_finish lets Update report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LandmarkEffectTest : MonoBehaviour {
	bool test_finish;
	bool connect_ok;
	/// <summary>
	/// The hero of the first soldier on the first ship, captured before each battle. Its exp must
	/// still hold the pre-battle value when CheckUpgrateEffect subtracts it.
	/// </summary>
	SvUserHeroData target_user_hero_data;
	int target_user_hero_data_exp;

	SvLandmarkAllData target_landmark_all_data;
	/// <summary>
	/// Experience gained per battle while the landmark is not owned. It stays 0 until that case has
	/// been measured, and every later expectation is scaled from it.
	/// </summary>
	int base_exp;

	bool test_result = true;

	ConnectBase m_Connector = new ConnectBase();

	int LANDMARK_ID_OBSERVATORY = 16;

	List<string[]> message = new List<string[]>();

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
		// lv1での経験値の差分を計測
		yield return StartCoroutine(BattleSkip (quest));
		CheckUpgrateEffect();
		// 計測のために天文台のレベルを上げる
		// LvMAXにしないのは線形じゃなかったときに困るから
		for (int i = 0; i < 10; i++) {
			// ランドマークのレベルを上げるためだけに作ったユーティリティ使用
			TestLandmarkUpgradeUtil land_util = gameObject.AddComponent<TestLandmarkUpgradeUtil>();
			connect_ok = false;
			// ランドマークのレベルアップ
			land_util.UpGradeLandmark(LANDMARK_ID_OBSERVATORY);
			while (!land_util.isDone) {
				yield return new WaitForSeconds(0.3f);
			}
			// レベルアップ後に獲得経験値測定
			yield return StartCoroutine(BattleSkip (quest));
			CheckUpgrateEffect();
		}
		OutLog();
		test_finish = true;
	}

	IEnumerator BattleSkip (SvQuestAllData quest) {
		// 船は1隻でええやろ
		SvShipAllData[] ships = new SvShipAllData[1];
		ships [0] = UserDataManager.Ships.First ().Value;
		// 変化チェックのためのユーザーデータを格納
		// ついでに経験値も取っておこう（現在）
		target_user_hero_data = ships [0].soldiers [0].hero;
		target_user_hero_data_exp = target_user_hero_data.exp;

		TestQuickQuestBattleUtil quick_battle_util = gameObject.AddComponent<TestQuickQuestBattleUtil>();
		// 戦闘開始
		quick_battle_util.StartQuestBattle (quest.quest_id, ships);
		// 終わるまで待つ
		while (!quick_battle_util.get_responsed) {
			yield return new WaitForSeconds (0.3f);
		}
		quick_battle_util.EndQuestBattle ();
		// 終わるまで待つ
		while (!quick_battle_util.get_responsed) {
			yield return new WaitForSeconds (0.3f);
		}

		// 更新はしてあるけど就労とかは面倒なので
		connect_ok = false;
		RequestUserData ();
		// 通信終了を待つ
		while (!connect_ok) {
			yield return null;
		}
		while (!UserDataManager.IsReady) {
			yield return new WaitForSeconds (0.3f);
		}
	}

	void RequestUserData() {
		connect_ok	=	false;
		m_Connector.Request( GameGetUserDataRequest.Create(), CallbackUserData );
		
	}
	
	void CallbackUserData( bool success, ServerWebResponse response ) {
		if (success) {
			GameGetUserDataResponse userData	=	response as GameGetUserDataResponse;
			UserDataManager.SetUserData( userData.user_data );
			TimeManager.ServerTime	=	userData.server_time;
			
			connect_ok = true;
		}
	}

	void CheckUpgrateEffect () {
		// 結果格納用変数の用意
		string[] result = new string[3];

		// 天文台を取得
		SvLandmarkAllData landmark = null;
		foreach (SvLandmarkAllData _landmark in UserDataManager.Landmarks.Values) {
			if (_landmark.landmark_id == LANDMARK_ID_OBSERVATORY) {
				landmark = _landmark;
				break;
			}
		}

		if (landmark != null) {
			// The gain is the refreshed hero's exp, looked up by user_hero_id, minus the
			// pre-battle snapshot.
			int diff_exp = UserDataManager.Heroes[target_user_hero_data.user_hero_id].exp - target_user_hero_data.exp;
			// ここで得られたデータを記録
			result[0] = "" + landmark.level;
			SvLandmarkData data = BaseDataManager.GetBaseData().landmarkList[landmark.landmark_id];
			// For example, base_exp 100 at coefficient 1.5 expects a gain of 150: a gain of 150
			// passes, while 151 fails because the gap reaches 1.
			float level_vol = data.level [landmark.level - 1].coefficient;
			result [1] = "" + level_vol;
			result [2] = "" + diff_exp;
			// 1レベル時点の経験値＊レベル効果率が、経験値差分になる
			float base_diff_exp = base_exp * level_vol;
			// 誤差的なものを考慮して、1を超過していれば失敗
			if (Math.Abs(diff_exp - base_diff_exp) >= 1) {
				IntegrationTest.Fail(gameObject);
			}
		} else {
			// 基本経験値を格納しておく
			base_exp = UserDataManager.Heroes[target_user_hero_data.user_hero_id].exp - target_user_hero_data.exp;

			result[0] = "なし";
			result [1] = "0";
			result [2] = "" + base_exp;
		}

		// 記録用に追加
		message.Add (result);

		Debug.Log ("HeroExp is :" + base_exp);
		
		// 船は1隻でええやろ
		SvShipAllData[] ships = new SvShipAllData[1];
		// Takes the first ship from the Values enumeration, then reads its first hero as updated
		// by the reload.
		foreach (SvShipAllData ship in UserDataManager.Ships.Values) {
			ships[0] = ship;
			break;
		}

		// 変化をチェックするべき
		SvUserHeroData after_user_hero_data = ships [0].soldiers [0].hero; 
		// Every battle must strictly increase the hero's exp; an unchanged value also fails the
		// test.
		if (target_user_hero_data_exp >= after_user_hero_data.exp) {
			IntegrationTest.Fail(gameObject);
		}
	}

	void OutLog() {
		string message = "天文台Lv\t効果率\t経験値\n";
		// Uses this.message because the local string shadows the list of rows.
		foreach (string[] result in this.message) {
			message += result[0] + "\t" + result[1] + "\t" + result[2] + "\t\n";
		}
		Debug.Log (message);
	}

}

public class ResultOutData {
	public string level;
	public string effect_value;
}

/*
 * Runs one path-finding check inside a generated test battle. Start waits for the network
 * accessor, builds battle start data with two ships per side, and loads the battle scene. It then
 * places the character of player ship 1 on cell 120 and asks its CharaPathFinding for a path to
 * cell 135. The search is stepped once per frame for up to 30 frames, and IsCheckMove's answer
 * becomes test_result. The scene then changes to sim, and clearing is_test lets Update report.
 * CheckAttack and IsCheckChara are virtual skill-check hooks that use the same flags and fields.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class PathFindCheck : MonoBehaviour
{
	public enum PlayerSide
	{
		PLAYER	= 0,
		ENEMY,
		/// <summary>
		/// MAX sizes the per-side player_data array, giving it 2 entries.
		/// </summary>
		MAX
	};
	
	protected const int SHIP_MOTHER_ID = 10010000;
	protected const int SHIP_LEVEL = 4;
	public int ship_id;
	public int ship_lv;
	public int SHIP_ID;
	protected int SKILL_USE_CHARA_IDX;
	protected int ENEMY_IDX;
	public int start_hero;
	public int end_hero;
	/// <summary>
	/// Holds personal ids that IsIgnoreHero compares against hero_id / 10.
	/// </summary>
	public int[] ignore_hero_personal_ids;
	public bool test_result = true;

	/// <summary>
	/// Stays true until Start finishes, so Update reports only after the scene has changed.
	/// </summary>
	private bool is_test = true;

	IEnumerator Start()
	{
		// Set before the battle starts and cleared in Update when the result is reported.
		TestDefine.TEST_BREAK_INVALID = true;
		gameObject.AddComponent<TestNetWorkAccessor>();
		// 通信準備が完了するのを待つ
		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds (0.2f);
		}
		yield return StartCoroutine(createBtlStartData());
		yield return new  WaitForSeconds(1.0f);
		// A hook called after the battle is built and before any cell is read; it is empty here.
		SetTestDefine();
		int ship_pl_idx = 0;
		int ship_idx = 1;

		int start_grid_idx = 120;
		int end_grid_idx = 135;

		// Side 0 is the player, and index 1 is the second generated ship, whose soldier is the one
		// moved.
		CharaBase chara = BtlMain.GetBtlMain ().GetCharaSoldier (ship_pl_idx, ship_idx);

		ShipGrid grid = BtlMain.GetBtlMain ().GetShip (ship_pl_idx, ship_idx).Grid;

		Vector3 start_pos;
		Vector3 end_pos;

		// Both positions are the centres of fixed cell indices on that ship's grid.
		start_pos = grid.GetCellCenter (start_grid_idx) ;

		end_pos = grid.GetCellCenter (end_grid_idx) ;

		chara.transform.position = start_pos;

		CharaPathFinding chara_path_finding  = chara.m_move_cont_ground.m_chara_path_finding;

		chara_path_finding.RequestCalcFindPath (start_pos,  end_pos, ship_pl_idx, ship_idx);

		// Steps the search at most 30 times, once per frame, and stops early once the request is
		// no longer pending.
		for (int i = 0; i < 30; ++i) {
			chara_path_finding.Exec ();

			chara_path_finding.SetMovePath ();

			yield return  null;
			if (!chara_path_finding.IsRequested ()) {
				break;	
			}
		}

		bool is_ok=false;

		// If the request is still pending after 30 steps, is_ok stays false and the test fails.
		if (!chara_path_finding.IsRequested ()) {
			int cell_idx = -1;

			is_ok = chara_path_finding.IsCheckMove (out cell_idx);
			Debug.LogWarning(">>>>>>>>>> TEST_RESULT:" + is_ok);
		}

		test_result = is_ok;

		yield return  new WaitForSeconds(3.0f);

		// Leaves the battle scene, then waits 3 seconds before clearing is_test for Update.
		SceneManager.ChangeScene("sim",SceneManager.Type.Object,false,true,false,true,true);
		yield  return new WaitForSeconds(3.0f);

		is_test = false;
	}

	public virtual void SetTestDefine()
	{
	}

	public virtual IEnumerator CheckAttack(int id)
	{
		// The soldier at SKILL_USE_CHARA_IDX must be a CharaHero; otherwise the cast throws.
		var hero = (CharaHero)BtlMain.GetBtlMain().m_player[0].m_soldier[SKILL_USE_CHARA_IDX];
		BtlUI.Instance.touchOperator.TapChara(hero, true);
		ClHeroSkillData skill_data = hero.m_skill_controller.m_soldier_skill_data[0];
		string skill_name = BaseDataManager.GetBaseData().heroSkillList[skill_data.key.id].name;
		Debug.Log("   ----------- " + skill_name + " ------ ");
		// When the break flag is set, the test is marked failed, the flag is cleared, and the
		// battle is rebuilt so that later checks run in a new battle.
		if (TestDefine.TEST_BREAK_FLAG)
		{
			Debug.LogWarning(">>>>>>>>>>>>>>>>>> ブレイクにかかった " + hero.m_name + " : SKILL_ID = " + skill_data.key.id.ToString() + " : " + skill_name +"  <<<<<<<<<<<<<<<<<<<<<");
			TestDefine.TEST_BREAK_FLAG = false;
			test_result = false;
			yield return new WaitForSeconds(3.0f);
			yield return StartCoroutine(createBtlStartData());
		}
		else
		{
			Debug.Log("          OK");
		}
	
		// Every check ends with a 7 second wait, whether it passed or not.
		yield return new WaitForSeconds(7.0f);
	}

	public virtual bool IsCheckChara(SvHeroData hero_data, int hero_id)
	{
		// Heroes whose personal id is listed are skipped with a warning.
		if (IsIgnoreHero(hero_id))
		{
			Debug.LogWarning(hero_id + "はスキルチェックの対象から外します.実装確認後にinore設定を解除してください");
			return false;
		}
		return true;
	}

	void Update()
	{
		// Runs every frame once is_test is false: it clears the break flag and reports pass or
		// fail.
		if(!is_test){
			TestDefine.TEST_BREAK_INVALID = false;
			if (test_result)
			{
				IntegrationTest.Pass(gameObject);
			}
			else
			{
				IntegrationTest.Fail(gameObject);
			}
		}
	}

	protected IEnumerator createBtlStartData()
	{
        
		// Each side gets its own newly built pair of ships with the same contents.
		SvShipAllData[] sv_ship_all_data_pl = createSvShipAllData();
		SvShipAllData[] sv_ship_all_data_en = createSvShipAllData();

		BtlStartData btl_start_data = new BtlStartData();
		btl_start_data.player_data = new BtlStartPlayerData[(int)PlayerSide.MAX];
		btl_start_data.player_data[(int)PlayerSide.PLAYER]	= createBtlStartPlayerData(PlayerSide.PLAYER, sv_ship_all_data_pl);
		btl_start_data.player_data[(int)PlayerSide.ENEMY]	= createBtlStartPlayerData(PlayerSide.ENEMY, sv_ship_all_data_en);
		btl_start_data.battle_id    = BATTLE_ID.TEST;
		btl_start_data.star_ship_idx = 0;
		btl_start_data.bg_model     = "_other_rtsarea_ocean_01_01_";
		btl_start_data.bgm_name = "RTS_02";
		btl_start_data.time_limit   = 300;
        
		QuestUtil.SetLastQuest(101);
		GameWork.s_btl_start_data = btl_start_data;
		CampaignTypeDef[] campaign_filter = new CampaignTypeDef[] {
			CampaignTypeDef.QUEST_HIGH_RARITY_CREW_DROP_RATE,
			CampaignTypeDef.QUEST_SHIP_DRAWING_DROP_RATE,
			CampaignTypeDef.QUEST_HERO_WANTED_POSTER_DROP_RATE,
			CampaignTypeDef.QUEST_EXP_RATE,
			CampaignTypeDef.QUEST_REQ_STAMINA_RATE,
			CampaignTypeDef.QUEST_RESOURCE_REWARD_RATE,
			CampaignTypeDef.QUEST_ITEM_DROP_RATE,
			CampaignTypeDef.QUEST_CREW_DROP_RATE
		};
		CampaignUtil.StartBattle(campaign_filter, true);
        
		// The battle scene is loaded only after GameWork.s_btl_start_data is set, and 3 seconds
		// pass before BtlMain is used.
		SceneManager.ChangeScene("battle", SceneManager.Type.Object, false, true, false, true, true);

		yield  return new WaitForSeconds(3.0f);

		// Sets rather than toggles these flags, so a second call after a break keeps both sides
		// invincible.
		BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI = true;
		BtlDebugParam.DBGPRM.DEBUG_EN_MUTEKI = true;
		BtlMain.GetBtlMain().m_game_param.m_timer_infinity = true;
	
	}

	protected BtlStartPlayerData createBtlStartPlayerData(PlayerSide player_side, SvShipAllData[] sv_ship_all_data)
	{
		BtlStartPlayerData bspd = new BtlStartPlayerData();

		// The player starts at the origin and the enemy at the PvP enemy position.
		if (player_side == PlayerSide.PLAYER)
			bspd.init_pos = Vector3.zero;
		else
			bspd.init_pos = BtlDef.PvP_ENEMY_INIT_POS;

		bspd.active_ship_idx = 0;
		bspd.ship_data = new BtlStartShipData[sv_ship_all_data.Length];

		for (int ii = 0; ii < sv_ship_all_data.Length; ++ii)
		{
			var sv_ship_all = sv_ship_all_data[ii];

			var bssd = new BtlStartShipData();
			// The server ship id is reused as the battle ship id, and every ship gets a speed of
			// 15 and a curve of 0.
			bssd.btl_ship_id = sv_ship_all.ship_id;
			bssd.name = "SHIP" + ii;
			bssd.ship_all_data = sv_ship_all;
			bssd.speed = 15.0f;
			bssd.curve = 0.0f;

			bspd.ship_data[ii] = bssd;
		}

		return bspd;
	}

	protected virtual SvShipAllData[] createSvShipAllData()
	{
		// Index 0 is a fixed mother ship with one object; index 1 is ship_id at ship_lv, with
		// objects taken from its level table.
		SvShipAllData[] sv_ship_all_data = new SvShipAllData[2];

		int count = 0;
		sv_ship_all_data[count] = new SvShipAllData();
		sv_ship_all_data[count].sortie_index = count;
		sv_ship_all_data[count].level = SHIP_LEVEL;//グレードは揃える
		sv_ship_all_data[count].ship_id = SHIP_MOTHER_ID;//mothership
		sv_ship_all_data[count].soldiers = new SvSoldierTeamObj[1];
		sv_ship_all_data[count].soldiers[0] = new SvSoldierTeamObj();
		sv_ship_all_data[count].soldiers[0].hero = new SvUserHeroData();
		sv_ship_all_data[count].soldiers[0].hero.hero_id = 10100030;
		sv_ship_all_data[count].soldiers[0].hero.level = 1;
		sv_ship_all_data[count].soldiers[0].crew_list = new SvUserCrewData[0];

		sv_ship_all_data[count].objdata = new SvShipObjectOne[1];
		sv_ship_all_data[count].objdata[0] = new SvShipObjectOne();
		sv_ship_all_data[count].objdata[0].index = 0;
		sv_ship_all_data[count].objdata[0].level = 1;
		sv_ship_all_data[count].objdata[0].obj_id = 25;
		sv_ship_all_data[count].objdata[0].hp = 100;
		sv_ship_all_data[count].objdata[0].atk = 0;
		++count;

		sv_ship_all_data[count] = new SvShipAllData();
		sv_ship_all_data[count].sortie_index = count;
		sv_ship_all_data[count].level = ship_lv;
		sv_ship_all_data[count].ship_id = ship_id;
		sv_ship_all_data[count].soldiers = new SvSoldierTeamObj[1];
		sv_ship_all_data[count].soldiers[0] = new SvSoldierTeamObj();
		sv_ship_all_data[count].soldiers[0].hero = new SvUserHeroData();
		sv_ship_all_data[count].soldiers[0].hero.hero_id = 10100030;
		sv_ship_all_data[count].soldiers[0].hero.level = 1;
		sv_ship_all_data[count].soldiers[0].crew_list = new SvUserCrewData[0];

		var obj_id_list = new List<int>();

		// Collects every object id from levels 1 through ship_lv and skips ids of 0 or below. For
		// example, ship_lv 2 with lists {5, 0} and {7} yields 5 and 7.
		for (var jj = 1; jj <= ship_lv; ++jj)
		{
			SvShipLevelData ship_level = BaseDataManager.GetSvShipLevelData(ship_id, jj);
			if (ship_level.obj_list.Any())
			{
				foreach (var obj_id in ship_level.obj_list)
				{
					if (obj_id <= 0)
						continue;

					obj_id_list.Add(obj_id);
				}
			}
		}


		// Objects are numbered in the order they were collected; a ship_lv of 0 or lower leaves
		// objdata empty.
		sv_ship_all_data[count].objdata = new SvShipObjectOne[obj_id_list.Count];
		for (var jj = 0; jj < obj_id_list.Count; ++jj)
		{
			sv_ship_all_data[count].objdata[jj] = new SvShipObjectOne();
			sv_ship_all_data[count].objdata[jj].index = jj;
			sv_ship_all_data[count].objdata[jj].level = 1;
			sv_ship_all_data[count].objdata[jj].obj_id = obj_id_list[jj];
			sv_ship_all_data[count].objdata[jj].hp = 100;
			sv_ship_all_data[count].objdata[jj].atk = 0;
		}
    
		return sv_ship_all_data;
	}

	private bool IsIgnoreHero(int hero_id)
	{
		// Integer division drops the last digit, so hero_id 12345 gives 1234 and matches personal
		// id 1234.
		foreach (var personal_id in ignore_hero_personal_ids)
		{
			if (hero_id / 10 == personal_id)
			{
				return true;
			}
		}
		return false;
	}
}

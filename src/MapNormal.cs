/*
 * Runs the normal map series and supplies the normal and hard series ids to the base map. When the
 * current hub produces gold or food, two loaded particle effects are moved onto that hub and
 * played. The gold effect's completion opens a dialog, and closing the dialog ends course drawing
 * and requests the resource tutorial. LoadEffect must run before ResourceEffect because the effect
 * array is created there. The class also adds boss-challenge quests the player has no record of
 * yet, ahead of the base class's quest additions.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapNormal : MapBase
{
	/// <summary>
	/// Two effects filled by LoadEffect: index 0 is the gold effect and index 1 the food effect.
	/// </summary>
	private ParticleManager[] m_resource_effect;

	protected override int m_map_series
	{
		get { return GameDef.MAP_SERIES_NORMAL; }
	}

	protected override int m_hard_map_series
	{
		get { return GameDef.MAP_SERIES_HARD; }
	}

	public override void InsertDialog_ExceptBackFromRTS()
	{
		base.InsertDialog_ExceptBackFromRTS();

		// マップ先頭ダイアログ挿入(通常)
		// チュートリアル中はスキップ (#22209)
		if (TutorialManager.IsTutorial)
		{
			return;
		}
		// Outside the tutorial, asks the insertion manager to consider a shop offer and the day's
		// news dialog at the normal-map insertion place.
		SingletonBase<DialogInsertionManager>.Instance.EvalInsertion(
			InsertionPlaceDef.MAP_NORMAL,
			InsertionDialogType.CpShopOffer,
			InsertionDialogType.TodaysNews
			);

	}

	protected override void SetAreaData()
	{
		base.SetAreaData();

		// 朝潮海域(366,367)検査用互換
		PlayerPrefs.SetInt("MAP_HARD", m_is_hard_mode ? 1 : 0);
		PlayerPrefs.SetInt("MAP_SERIES", m_map_series);
	}

	protected override void FirstHubEnable(int area)
	{
		// Only hub 0 of the area is enabled at first.
		GetArea(area).GetHub(0).Enable();
	}

	public override void CheckIngameTutorial()
	{
		// The map tutorial is requested only when the map was not started with an open quest.
		if (!GameWork.s_map_start_data.m_is_open_quest)
		{
				TutorialManager.RequestIngameTutorial_MAP();

		}
	}

	protected override void GetUserQuestAdditve(int area_id, int hub_id, List<SvQuestAllData> quests)
	{
		List<SvQuestData> allQuestDatas = QuestUtil.GetBaseQuestsByAreaAndHub(area_id, hub_id);
		// A base quest with non-empty serif text and no user quest record gets a new entry that
		// carries only its quest id, appended before the base class adds its own.
		foreach (var questData in allQuestDatas)
		{
			// ボス挑戦クエストはここで引いて返す
			if (!string.IsNullOrEmpty(questData.serif_text) &&
				QuestUtil.GetUserQuestByID(questData.id) == null)
			{
				SvQuestAllData newQuestData = new SvQuestAllData();
				newQuestData.quest_id = questData.id;
				quests.Add(newQuestData);
			}
		}

		base.GetUserQuestAdditve(area_id, hub_id, quests);
	}

	public override bool GetHubProductResourse()
	{
		// このHUBの資源取得。
		int product_gold = this.GetHubProductGold(m_current_area_index, m_current_hub_index);
		int product_food = this.GetHubProductFood(m_current_area_index, m_current_hub_index);

		// Any non-zero amount counts, including a negative one; on false neither the effect nor
		// the dialog is shown.
		if (product_food != 0 || product_gold != 0)
		{
			// 資源エフェクト開始。
			this.ResourceEffect(product_gold, product_food);

			return true;
		}

		return false;
	}

	public void ResouceProductDialog(int gold, int food)
	{
		string dialogTextLine1 = string.Empty; 
		string title = string.Empty;
		// After the EarnResource tutorial, the dialog lists the amounts: gold 300 and food 0 gives
		// the BEFORE text, a newline, the gold icon with 300, then the AFTER text. Before it,
		// fixed first-time text with no amounts is shown.
		if (TutorialManager.IsIngameTutorialDone(TutorialIngameDef.MAP_EarnResource))
		{
			dialogTextLine1 = Localization.Get("MAP_HUB_PRODUCT_RESOURCE_BEFORE") + "\n";
			if(gold != 0)
			{
				dialogTextLine1 += "<icon=font_gold_icon_20>" + gold;
			}
			if(food != 0)
			{
				dialogTextLine1 += "<icon=font_food_icon_20>" + food;
			}

			dialogTextLine1 += Localization.Get("MAP_HUB_PRODUCT_RESOURCE_AFTER");
			title = Localization.Get("MAP_HUB_PRODUCT_RESOURCE_TITLE");
		}
		else
		{
			dialogTextLine1=Localization.Get("MAP_HUB_PRODUCT_RESOURCE_FIRST");
			title = Localization.Get("MAP_HUB_PRODUCT_RESOURCE_FIRST_TITLE");
		}

		UIDialogData data = new UIDialogData(title,
			dialogTextLine1,
			DialogBase.Type.NoCancel,
			Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));

		// Both buttons use the OK label, so any reply ends course drawing and requests the
		// tutorial.
		DialogMessage.Open(data,null,
			(WindowResponse.Reply rep) =>
			{
				m_map_main.SetDrawCourseEnd();

				TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.MAP_EarnResource);
			});
	}

	private int GetHubProductGold(int area_index, int hub_index)
	{
		MapHub hub = m_area[area_index].GetHub(hub_index);

		return hub.GetProductGold();
	}

	private int GetHubProductFood(int area_index, int hub_index)
	{
		MapHub hub = m_area[area_index].GetHub(hub_index);

		return hub.GetProductFood();
	}

	private void ResourceEffect(int gold, int food)
	{
		//金エフェクト
		//燃料食料エフェクト

		//エフェクトがロードできていない時はスキップ
		if (m_resource_effect[0] == null)
		{
			ResouceProductDialog(gold, food);
			return;
		}

		//エフェクトの親をHUBにして発生位置もHUB位置にする。
		MapHub hub = m_area[m_current_area_index].GetHub(m_current_hub_index);
		// Both effects are parented to the hub's 3D object and their local transform is reset, so
		// they play at the hub's position.
		for (int i = 0; i < 2; ++i)
		{
			Transform t = m_resource_effect[i].transform;
			t.parent = hub.m_gameobject_3d.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}

		//まずは金表示
		float dulation = 0.5f + ((float)gold) / 1000.0f;
		m_resource_effect[0].StartWithDuraration(dulation, () => { ResouceProductDialog(gold, food); });
		
		dulation = 0.5f + ((float)food) / 1000.0f;
		m_resource_effect[1].StartWithDuraration(dulation, null);

		SeManager.PlaySE("SIM_01");
		SeManager.PlaySE("SIM_02");
	}

	//エフェクトのロード
	public override void LoadEffect()
	{
		// Each call builds a new array and new instances; the slot order must match what
		// ResourceEffect expects.
		m_resource_effect = new ParticleManager[2];

		GameObject game_object;

		//金エフェクト
		game_object = ResourceLoader.Load("Assets/Download/Prefabs/Effects/eff_collect_coin_map.prefab") as GameObject;
		m_resource_effect[0] = (SceneManager.Instantiate(game_object) as GameObject).GetComponent<ParticleManager>();

		//食料エフェクト
		game_object = ResourceLoader.Load("Assets/Download/Prefabs/Effects/eff_collect_food_map.prefab") as GameObject;
		m_resource_effect[1] = (SceneManager.Instantiate(game_object) as GameObject).GetComponent<ParticleManager>();
	}

	protected override void LoadUI()
	{
		// The second UI prefab is loaded only when that UI is enabled, and it must be set before
		// base.LoadUI runs.
		if(MapUI.IsEnableMapUI2)
		{
			m_ui2_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/MapUIRoot_2.prefab") as GameObject;
		}
		base.LoadUI();
	}
}

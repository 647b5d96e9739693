/*
 * An item-box tab listing the player's wanted posters. LoadItemData collects them, and CreateCell
 * feeds them to a dynamic scroll list. Each scrolled-in row shows the count against the hero's
 * required amount. Usable posters get a button that goes to scouting. Others get a "how to get"
 * button that jumps to their source quest when its area is owned and in the map data. Those
 * jumpable quests are recorded by item id for the click handler.
 */
using System;

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 指名手配タブ.
/// </summary>
public class ItemBoxTabWantedPoster : ItemBoxTab
{
	/// <summary>
	/// Maps item id to the source quest for rows whose jump button was enabled. Entries are only
	/// added or overwritten.
	/// </summary>
	private Dictionary<int, SvQuestData> m_quests = new Dictionary<int, SvQuestData>();

	public override void LoadItemData()
	{
		// Only wanted posters and legend wanted posters with a nonzero count are listed.
		m_items = new List<SvItemData>();

		// カテゴリ 18(索敵書)
		if(UserDataManager.Items.ContainsKey(ItemDef.HERO_WANTED_POSTER))
		{
			foreach(SvItemData has_item in UserDataManager.Items[ItemDef.HERO_WANTED_POSTER].Values)
			{
				if (has_item.num != 0)
					m_items.Add(has_item);
			}
		}
		// カテゴリ 47(レッドボックス)
		if(UserDataManager.Items.ContainsKey(ItemDef.HERO_WANTED_POSTER_LEGEND))
		{
			foreach(SvItemData has_item in UserDataManager.Items[ItemDef.HERO_WANTED_POSTER_LEGEND].Values)
			{
				if (has_item.num != 0)
					m_items.Add(has_item);
			}
		}		
		base.LoadItemData();
	}

	/// <summary>
	/// セルを(複数)生成
	/// </summary>
	public override bool CreateCell(UnityEngine.Object prefab, Transform parent)
	{
		// CreateCell needs LoadItemData to have run first.
		if (m_items == null)
		{
			return false;
		}
		if (!base.CreateCell(prefab, parent))
		{
			return false;
		}

		UIDynamicContent content = parent.GetComponent<UIDynamicContent>();
		// 保持するアイテムの数だけ生成.
		content.Initialize(m_items.Count, ScrollInCallBack);

		// The list is initialized even when it is empty, but false is returned in that case.
		return m_items.Count > 0;
	}

	private void ScrollInCallBack(int index, Transform t)
	{
		// 選択肢キャラを初期化
		SvItemData item = m_items[index];

		ItemBoxCell cell = t.GetComponent<ItemBoxCell>();
		
		CreateCellOne(cell, item);

		// The item id is used as the key into the hero list, and that hero's wanted_poster value
		// becomes the fraction's denominator.
		SvHeroData _heroMater = BaseDataManager.GetBaseData().heroList[item.id];


		// Usable posters get the completed background and a tutorial lock tied to the scout
		// trigger before the button is enabled.
		if (ItemUtil.CanUse(item))
		{
			cell.SetLock(TutorialIngameDef.SIM_Scout);
			cell.SetCompleteBG();
			cell.EnableButton();

			cell.SetButtonText(ItemUtil.GetUseButtonText(item));
			cell.SetButtonDelegate(OnClickButtonDelegate);
		}
		else
		{
			cell.SetDefaultBG();

			string method;
			SvQuestData quest = ItemUtil.GetMethodString(item, out method);
			cell.SetButtonText(Localization.Get("ITEM_BOX_BUTTON_GET_METHOD") + "\n" + method);
			
			// The jump is offered only when the player owns the quest's area and the map list has
			// that area; otherwise the button is disabled.
			if(quest != null)
			{
				// 入手クエストが該当ID のエリアを保持しているかどうか
				bool is_have_area = UserDataManager.Areas.ContainsKey(quest.area_id);

				// 保持しているエリアがグロスシートに存在しているかどうか
				SvMapData map_need = Array.Find(BaseDataManager.GetBaseData().mapList, i => i.area_id == quest.area_id);
      
				// ジャンプ先を登録
				if (is_have_area && (map_need != null))
				{
					m_quests[item.id] = quest;

					cell.EnableButton();

					cell.SetButtonDelegate(OnClickButtonDelegate);
				}
				else
				{
					cell.DisableButton();
				}
			}
			else
			{
				cell.DisableButton();
			}
		}

		// Set for every row, whichever branch ran.
		cell.SetNumFractional(item.num, _heroMater.wanted_poster);
	}

	public override void OnClickButtonDelegate(GameObject go)
	{
		base.OnClickButtonDelegate(go);

		// The button sits two levels below its cell, so the cell is found on the grandparent
		// transform.
		ItemBoxCell cell = go.transform.parent.parent.GetComponent<ItemBoxCell>();
		SvItemData item = cell.GetItem();
		SvQuestData quest = m_quests.ContainsKey(item.id) ? m_quests[item.id] : null;
		
		ItemBoxTabWantedPoster.EvalJumpQuest(item, quest);
	}
	
	
	// --------------------------------------
	
	public static void EvalJumpQuest(SvItemData item, SvQuestData quest, bool scoutJumpEnable  = true)
	{
		// Usable items go to the scout scene unless scoutJumpEnable is false. Then, or when the
		// item is not usable, a known quest opens the jump dialog, and with no quest nothing
		// happens.
		if (ItemUtil.CanUse(item) && scoutJumpEnable )
		{
			SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.scout));
		}
		else if(quest != null)
		{
			EvalJumpQuestDialog(quest);
		}
	}

	public static void EvalJumpQuestDialog(SvQuestData quest)
	{
		// ダイアログ生成（エリア名を含むエリアに移動しますか）
		DialogBase.SetContextFormatStrings(new string[] { DataTableManager.GetData<MapArea>(quest.area_id).GetTitle() });

		// キャラ所属エリアに登録している海域の中に、解放済みクエストが無いかどうか
		bool isOpenQuestExist = QuestUtil.CanPlayQuest(quest.id);

		// If the quest cannot be played yet, the jump goes to the area map; if it can, it goes to
		// the quest map. Both use the confirmation dialog whose text was given the area title
		// above.
		if (!isOpenQuestExist)
		{	// クエスト未解放/完了なので、エリア地図にジャンプ
			QuestUtil.JumpAreaMap(quest.id, true, DIALOG_KIND.QUEST_JUMP_ITEM_CONFIRM);
		}
		else
		{	// クエスト解放済みなので、クエスト地図にジャンプ			
			QuestUtil.JumpQuestMap(quest.id, true, DIALOG_KIND.QUEST_JUMP_ITEM_CONFIRM);
		}
	}
}

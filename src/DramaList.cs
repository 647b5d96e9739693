/*
 * Fills a scrolling grid with drama cells, either for one hero or for one map area. Each cell is
 * instantiated from a prefab and anchored to the previous cell through a Transform passed by
 * reference, so cells must be created in display order. An area list puts the prologue first, then
 * cleared quests of the requested kinds sorted by id. The epilogue comes last, once the area's
 * final story quest is cleared and the next area is reachable. Calling Clear and then a CreateList
 * method rebuilds the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DramaList : MonoBehaviour
{
	public UIScrollView scroll;
	public UIGrid grid;
	public UnityEngine.Object button_prefab;


	/// <summary>
	/// These are the series searched by GetSeriesIdByArea.
	/// </summary>
	private int[] m_series_list = new int[] { 1, 7, 12 };


	public void ResetPosition()
	{
		grid.enabled = true;
		grid.Reposition();
		scroll.ResetPosition();
	}

	public void Clear()
	{
		foreach (var button in grid.GetChildList())
		{
			// Each cell is detached from the grid first because Destroy takes effect only at frame
			// end; this way the grid stops listing the old cells right away.
			button.transform.parent = grid.transform.parent;
			GameObject.Destroy(button.gameObject);
		}
	}

	private bool IsValidDrama(string drama_name)
	{
		return !string.IsNullOrEmpty(drama_name) && drama_name != "NONE";
	}

	public void CreateList(int hero_id, int personal_id)
	{
		SvUnlockData data = UserDataManager.GetUnlockData(ItemDef.HERO, hero_id);
		HeroPersonalData personalData = BaseDataManager.GetHeroPersonalData(personal_id);

		Transform prev_cell_anc = null;


		int unlock;
		// If param_0 does not parse, unlock becomes 0, which still shows the meeting drama.
		int.TryParse(data.param_0, out unlock);
		if (0 <= unlock && IsValidDrama(personalData.m_personal_data.encount_drama))
		{
			var dramacell1 = CreateDramaCell(ref prev_cell_anc);
			var title = Localization.Get("DRAMA_COLLE_CHARA_MEET");
			dramacell1.SetDrama(personalData.m_personal_data.encount_drama, title, string.Empty);
		}
		// A level of 1 or more adds the awakening drama and the cleared awakening quests the user
		// has records for.
		if (1 <= unlock)
		{
			if (IsValidDrama(personalData.m_personal_data.awaken_drama))
			{
				var dramacell2 = CreateDramaCell(ref prev_cell_anc);
				var title = Localization.Get("DRAMA_COLLE_CHARA_INTRO");
				dramacell2.SetDrama(personalData.m_personal_data.awaken_drama, title, string.Empty);
			}
			List<SvQuestAllData> quest_list = new List<SvQuestAllData>();
			foreach (var q in personalData.m_awakening_quests)
			{
				var uq = QuestUtil.GetUserQuestByID(q.id);
				if (uq == null) continue;
				quest_list.Add(uq);
			}
			CreateQuestCells(quest_list, new QUEST_KIND[] { QUEST_KIND.CHARACTER }, ref prev_cell_anc);
		}
		ResetPosition();
	}

	public void CreateList(int area_id, params QUEST_KIND[] kind)
	{
		// The prologue and epilogue appear only when MAIN is among the requested kinds.
		bool include_prologue = false;
		foreach (var i in kind)
		{
			if (i == QUEST_KIND.MAIN)
			{
				include_prologue = true;
				break;
			}
		}

		Transform prev_cell_anc = null;
		if (include_prologue)
		{
			var area = DataTableManager.GetData<MapArea>(area_id);
			if (IsValidDrama(area.GetPrologue()))
			{
				var dramacell = CreateDramaCell(ref prev_cell_anc);
				var title = Localization.Get("DRAMA_COLLE_STORY_PROLOGUE");
				dramacell.SetDrama(area.GetPrologue(), title, string.Empty);
			}
		}

		{
			List<SvQuestAllData> quest_list = QuestUtil.GetUserQuestBySeries(new int[] { area_id });
			CreateQuestCells(quest_list, kind, ref prev_cell_anc);
		}

		if (include_prologue && IsEpilogueUnlocked(area_id))
		{
			var next_area = DataTableManager.GetData<MapArea>(area_id);
			if (IsValidDrama(next_area.GetEpilogue()))
			{
				var dramacell = CreateDramaCell(ref prev_cell_anc);
				var title = Localization.Get("DRAMA_COLLE_STORY_EPILOGUE");
				dramacell.SetDrama(next_area.GetEpilogue(), title, string.Empty);
			}
		}

		ResetPosition();
	}


	private bool IsEpilogueUnlocked(int area_id)
	{
		var fq = QuestUtil.GetFinalStoryQuest(area_id);
		if (fq == null) return false;

		if (!(UserDataManager.Quests.ContainsKey(fq.id))) return false;
		if (UserDataManager.Quests[fq.id].is_cleared == 0) return false;
		int next_area_id = GetNextAreaId(area_id, GetSeriesIdByArea(area_id));
		// GetNextAreaId returns -2 when the area is last in its series or absent from it, so such
		// an area reports its epilogue locked.
		if (next_area_id == -2) return false;
		if (next_area_id != -1)
		{
			// Otherwise the next area must exist both in the base map list and in the user's
			// areas.
			SvMapData next_map = Array.Find(BaseDataManager.GetBaseData().mapList, i => i.area_id == next_area_id);
			if (next_map == null) return false;
			if (!UserDataManager.Areas.ContainsKey(next_area_id)) return false;
		}
		return true;
	}


	private int GetNextAreaId(int area_id, int series)
	{
		var ids = DataTableManager.GetData<MapSeries>(series).GetIds();

		// With ids 10, 11 and 12, area 11 yields 12. Area 12 leaves next_ind at -1 and returns -2.
		int next_ind = -1;
		for (int i = 0; i < ids.Length; ++i)
		{
			if (area_id == ids[i])
			{
				if (i + 1 < ids.Length) next_ind = i + 1;
				break;
			}
		}

		if (next_ind != -1) return ids[next_ind];
		else return -2;
	}


	private void CreateQuestCells
		(List<SvQuestAllData> quest_list, QUEST_KIND[] kind, ref Transform prev_cell_anc)
	{
		// Ascending quest_id order sets the display order.
		quest_list.Sort((i, j) => i.quest_id - j.quest_id);
		foreach (var user_data in quest_list)
		{
			if (user_data.is_cleared == 0) continue;

			if (!BaseDataManager.GetBaseData().questList.ContainsKey(user_data.quest_id)) continue;
			var quest = BaseDataManager.GetBaseData().questList[user_data.quest_id];

			// A null kind array accepts every quest type.
			if (kind != null)
			{
				bool hitkind = false;
				foreach (var i in kind) if (quest.type == (int)i) { hitkind = true; break; }
				if (!hitkind) continue;
			}

			var dramacell = CreateDramaCell(ref prev_cell_anc);
			dramacell.SetQuestData(user_data, quest);
		}
	}

	private DramaCell CreateDramaCell(ref Transform prev_cell_anc)
	{
		var button_ = GameObject.Instantiate(button_prefab) as GameObject;
		var dramacell = button_.GetComponent<DramaCell>();
		// The first cell gets a null anchor; each later cell hangs from the previous cell's
		// m_next_anchor.
		dramacell.SetAnchor(prev_cell_anc);
		prev_cell_anc = dramacell.m_next_anchor;
		button_.SetActive(true);
		button_.transform.parent = grid.transform;
		button_.transform.localScale = Vector3.one;
		return dramacell;
	}


	private int GetSeriesIdByArea(int area_id)
	{
		// デフォルトはメインストーリーを想定
		int series = 1;
		// The break leaves only the inner loop, so if several series hold the area, the last one
		// in m_series_list wins. An area found in none of them keeps series 1.
		foreach(var s in this.m_series_list)
		{
			foreach(var i in DataTableManager.GetData<MapSeries>(s).GetIds())
			{
				if(area_id == i)
				{
					series = s;
					break;
				}
			}
		}

		return series;
	}
}

/*
 * Second page of the drama collection: a list of opened areas on one side and the drama list for
 * the selected area on the other. TopPage calls Request with a category before the fade brings
 * this page in. OnActivatePage then turns that category into the series to list and the quest
 * kinds to show, fills both lists, and selects the first area of the first series. Clicking an
 * area rebuilds the drama list, and repositioning waits one frame after each build.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SecondPage : DramaCollectionPageBase
{
	[System.Serializable]
	public class AreaList
	{
		public Action<int> eventAreaSelected;

		public UIScrollView scroll;
		public UIGrid grid;
		public GameObject orig_button;
		public GameObject orig_button_event;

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
				button.transform.parent = grid.transform.parent;
				GameObject.Destroy(button.gameObject);
			}
		}

		/// <summary>
		/// Only areas that are opened and have at least one quest get a cell. An area with no
		/// banner uses the normal cell, with the background area_bg_{id} taken from the shared
		/// atlas; otherwise the event cell shows the banner.
		/// </summary>
		public void CreateList(int[] series_type)
		{
			List<int> area_ids = new List<int>();
			foreach (var i in series_type)
			{
				var series = DataTableManager.GetData<MapSeries>(i);
				area_ids.AddRange(series.GetIds());
			}

			var obj = ResourceLoader.Load("Assets/Download/Textures/Map/AreaBg.prefab") as GameObject;
			var atlas = obj.GetComponent<UIAtlas>();
			foreach (var map_id in area_ids)
			{
				if (!QuestUtil.IsAreaOpened(map_id)) continue;

				var questlist = BaseDataManager.GetQuestListPerMap(map_id);
				if (questlist == null || questlist.m_quests.Count == 0) continue;

				var md = DataTableManager.GetData<MapArea>(map_id);
				GameObject button;
				if (md.GetBanner() == string.Empty)
				{
					button = GameObject.Instantiate(orig_button);
					var arec = button.GetComponent<MapAreaJumpCell>();
					arec.SetUiAtlas(atlas);
					arec.SetBG(string.Format("area_bg_{0}", map_id));
					arec.SetAreaID(map_id);
					arec.m_title.text = md.GetTitle();
				}
				else
				{
					button = GameObject.Instantiate(orig_button_event);
					var arec = button.GetComponent<MapSpecialEventAreaCell>();
					arec.SetBG(md.GetBanner());
					arec.SetAreaID(map_id);
					arec.m_title.text = md.GetTitle();
				}

				button.SetActive(true);
				var e = button.AddComponent<UIEventListener>();
				// The area id is stored on the listener as an object and cast back to int in
				// OnClick_Cell.
				e.parameter = map_id;
				e.onClick = OnClick_Cell;
				grid.AddChild(button.transform);
				button.transform.localScale = Vector3.one;
			}
			ResetPosition();
		}

		private void OnClick_Cell(GameObject go)
		{
			if (eventAreaSelected != null)
			{
				var o = go.GetComponent<UIEventListener>().parameter;
				eventAreaSelected((int)o);
			}
		}
	}


	public AreaList areaList;
	public DramaList dramaList;
	public UILabel listTitle;


	TopPage.DramaType prevType;
	TopPage.DramaType reqType;
	int selectingArea;
	QUEST_KIND[] selectingKind;


	void Awake()
	{
		areaList.eventAreaSelected = OnClick_Area;
		areaList.orig_button_event.SetActive(false);
		areaList.orig_button.SetActive(false);
	}


	public void Request(TopPage.DramaType type)
	{
		areaList.Clear();
		dramaList.Clear();
		reqType = type;
	}


	private void OnClick_Area(int area_id)
	{
		// Selecting the current area again does nothing.
		if (selectingArea == area_id) return;
		SeManager.PlaySelect();
		selectingArea = area_id;
		dramaList.Clear();
		dramaList.CreateList(selectingArea, selectingKind);
		SetListTitle(area_id);
		StartCoroutine(WaitOneFrame(false));
	}


	public override void OnActivatePage()
	{
		// The Chara category matches no branch, so it keeps these series and the previous
		// selectingKind.
		int[] es = new int[] { 1, 7, 12 };
		if (reqType == TopPage.DramaType.Main)
		{
			es = new int[] { 1, 7, 12 };
			selectingKind = new QUEST_KIND[] { QUEST_KIND.MAIN };
		}
		else if (reqType == TopPage.DramaType.Event)
		{
			es = new int[] { 5 };
			selectingKind = new QUEST_KIND[] { QUEST_KIND.MAIN };
		}
		else if (reqType == TopPage.DramaType.Sub)
		{
			es = new int[] { 1, 7, 12 };
			selectingKind = new QUEST_KIND[] { QUEST_KIND.SUB, QUEST_KIND.SPECIAL };
		}

		areaList.CreateList(es);
		var sdata_ = DataTableManager.GetData<MapSeries>(es[0]);
		// The default selection is the first id of the first series, whether or not that area
		// received a cell.
		selectingArea = sdata_.GetIds()[0];
		dramaList.CreateList(selectingArea, selectingKind);
		SetListTitle(selectingArea);

		StartCoroutine(WaitOneFrame(true));
	}

	private void SetListTitle(int area_id)
	{
		var md = DataTableManager.GetData<MapArea>(area_id);
		listTitle.text = md.GetTitle();
	}

	// create直後にposition操作してもとんでもない場所に飛んでいくのでちょっと待つ
	System.Collections.IEnumerator WaitOneFrame(bool areaReposition)
	{
		yield return null;
		dramaList.ResetPosition();
		if (areaReposition) areaList.ResetPosition();
	}


	public override void OnDeactivatePage()
	{
		areaList.Clear();
		dramaList.Clear();
	}
}

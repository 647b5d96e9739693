/*
 * Base MonoBehaviour for a world-map scene. It builds the areas of one map series from data
 * tables, creates the map UI, clouds, area backgrounds and ship, then drives what happens after a
 * quest: reward dialogs, hub and course unlocking, the animated course line with the camera
 * following it, area opening, and prologue and epilogue drama state. The shared state is the
 * m_area array (one entry per series id, in series order), m_area_open_step (how many open areas
 * have been loaded) and the current area and hub indices, which are persisted in PlayerPrefs under
 * keys suffixed with the series id. InitLoad must run first, since almost every other member reads
 * m_area, m_series or the MapUI it creates. The course steps share m_current_course and
 * m_course_rate: CourseInit locks touch, DrawCourseProcess advances the rate to 1, and
 * DrawCourseEndCheck completes the course and unlocks touch once no cultivate target is left.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapBase : MonoBehaviour
{
	/// <summary>
	/// Per-area roots, indexed by area index, not area id. LoadArea parents each open area's
	/// background and objects here and shifts the root of the first closed area, so the array needs
	/// at least as many entries as m_area.
	/// </summary>
	public GameObject[] m_map_object_root;
	/// <summary>
	/// Per-area cloud roots, indexed like m_map_object_root; InstantiateCloud parents clouds here
	/// and DestroyCloud empties them.
	/// </summary>
	public GameObject[] m_cloud_object_root;

	/// <summary>
	/// Default map UI prefab; GetUIPrefab uses it unless the MapUI2 switch is on and m_ui2_prefab
	/// is assigned.
	/// </summary>
	public GameObject m_ui_prefab;
	public GameObject m_ui2_prefab;
	/// <summary>
	/// Hidden from the inspector because LoadMapShip creates the ship during InitLoad.
	/// </summary>
	[HideInInspector]
	public MapShip m_map_ship;

	public MapMain m_map_main;

	/// <summary>
	/// Last BGM started by PlayAreaBGM; AreaMoveNextArea resets it to empty.
	/// </summary>
	protected string m_current_bgm = string.Empty;

	/// <summary>
	/// While false, PlayAreaBGM does nothing. AreaMoveNextArea turns it off, and SetAutoChangeBGM
	/// is the member here that turns it back on.
	/// </summary>
	protected bool m_auto_change_bgm = true;

	/// <summary>
	/// One MapArea per id of m_series, in the same order, filled by SetAreaData. It stays null
	/// until then, which is why DestroyHub, GetCurrentAreaId and UpdateHubPosition check for null.
	/// </summary>
	protected MapArea[] m_area;
	protected MapSeries m_series;
	/// <summary>
	/// Cloud prefabs from LoadCloud: m_map_cloud covers the first closed area after the open ones,
	/// and m_map_cloud_open is placed on an area when OpenArea opens it.
	/// </summary>
	protected GameObject m_map_cloud;
	protected GameObject m_map_cloud_open;

	/// <summary>
	/// Hub index inside the current area, not a hub id; GetHubIndexFromID converts ids to this
	/// form.
	/// </summary>
	protected int m_current_hub_index;

	/// <summary>
	/// Course being drawn, set by CourseOpen only when that course is not active yet.
	/// </summary>
	protected MapCourse m_current_course;

	protected int m_current_area_index;

	/// <summary>
	/// Drawing progress of m_current_course, from 0 up to 1.
	/// </summary>
	protected float m_course_rate;

	/// <summary>
	/// Which of the last quest's cultivate ids (0, 1 or 2) is being drawn; DrawCourseEndCheck
	/// advances it.
	/// </summary>
	protected int m_cultivate_step;

	/// <summary>
	/// Sum of GetWidth over the open areas loaded so far, in area units. LoadArea multiplies it by
	/// 2272 for a local x offset, so after two areas of width 1 the next offset is 2 * 2272 = 4544.
	/// </summary>
	protected float m_map_total_width;

	/// <summary>
	/// Count of open areas loaded by LoadArea. Because areas load in index order, it equals the
	/// index of the first closed area only while the open areas form a prefix of the series;
	/// GetNextAreaId, OpenArea, IsLastArea and the epilogue members rely on this.
	/// </summary>
	protected int m_area_open_step ;

	/// <summary>
	/// Animation component of the last area-open or coming-soon prefab; IsPlayingStartAreaAnimation
	/// reads it.
	/// </summary>
	protected Animation m_area_open_animation;

	/// <summary>
	/// Area id whose prologue is still pending, or 0 for none. It is saved under "prologue_story"
	/// plus the series id, and OnClickMapButton checks it against the clicked area.
	/// </summary>
	protected int m_prologue_story;


	/// <summary>
	/// Set true at the very start of InitLoad, before any part of the map has loaded.
	/// </summary>
	private bool m_loaded;
	/// <summary>
	/// One-shot close callback stored by ItemDetailDialog; ItemClosed calls it in place of the
	/// default and then clears it.
	/// </summary>
	protected System.Action<WindowResponse.Reply> m_item_closed_delegate;
	/// <summary>
	/// Set by the map-object enable effect callback; DrawCourseEndCheck checks it on each call to
	/// see when that effect has finished.
	/// </summary>
	private bool m_obj_effect_done;

	protected bool is_sequence_end;

	/// <summary>
	/// Series id used for data table lookups and as the suffix of every PlayerPrefs key; subclasses
	/// override it per map.
	/// </summary>
	protected virtual int m_map_series
	{
		get
		{
			return GameDef.MAP_SERIES_NORMAL;
		}
	}

	/// <summary>
	/// Hard series whose area at the current index ChangeAreaTitle checks to enable the mode
	/// switch.
	/// </summary>
	protected virtual int m_hard_map_series
	{
		get
		{
			return GameDef.MAP_SERIES_HARD;
		}
	}

	public virtual bool m_is_hard_mode
	{
		get
		{
			return false;
		}
	}

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	/// <summary>
	/// Reports true as soon as InitLoad has started, because m_loaded is set before loading.
	/// </summary>
	public virtual bool IsSceneLoadCompleted()
	{
		return m_loaded;
	}

	public virtual void OnInitLoadStarted()
	{
	}


	/// <summary>
	/// The order matters: SetAreaData creates m_area and opens areas, LoadUI creates the MapUI that
	/// later steps use, and LoadCloud must run before LoadArea because ArrangeCloud instantiates
	/// m_map_cloud. Areas load in index order so the width and open step accumulate, and the camera
	/// widgets are recalculated once every background has been added.
	/// </summary>
	public virtual void InitLoad()
	{
		OnInitLoadStarted();

		m_loaded = true;

		SetAreaData();

		m_current_hub_index = 0;
		LoadUI();
		LoadCloud();

		// The width is reset so each area's background offset counts only the open areas before
		// it.
		m_map_total_width = 0f;
		for (int i = 0; i < m_area.Length; i++)
		{
			LoadArea(i);
		}
		m_map_main.m_map_camera.CalculateWidgets();
		LoadMapShip();
		LoadEffect();
	}

	public void LoadCloud()
	{
		m_map_cloud = ResourceLoader.Load("Assets/Download/Prefabs/Models/Map/_m_right_cloud.prefab") as GameObject;
		m_map_cloud_open = ResourceLoader.Load("Assets/Download/Prefabs/Models/Map/_m_cloud_open.prefab") as GameObject;
	}



	public virtual void LoadEffect()
	{
	}

	/// <summary>
	/// Places one cloud under the given area's cloud root at local x -1136, turned 180 degrees
	/// about Y, with unit scale.
	/// </summary>
	private void InstantiateCloud(int area, GameObject prefab)
	{
		GameObject cloud = SceneManager.Instantiate(prefab) as GameObject;
		Transform tr = cloud.transform;
		tr.parent = m_cloud_object_root[area].transform;
		tr.localPosition = new Vector3(-1136.0f, 0.0f, 0.0f);
		tr.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
		tr.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	/// <summary>
	/// Destroys every child of the area's cloud root. Unity defers Destroy to the end of the frame,
	/// so childCount stays the same while this loop runs.
	/// </summary>
	private void DestroyCloud(int area)
	{
		Transform tr = m_cloud_object_root[area].transform;
		for (int i = 0; i < tr.childCount; i++)
		{
			Transform deetach = tr.GetChild(i);
			Destroy(deetach.gameObject);
		}
	}

	/// <summary>
	/// Moves the closed-area cloud onto this area: the cloud under the previous area's root is
	/// removed first, except for area 0, which has no previous root.
	/// </summary>
	public void ArrangeCloud(int area)
	{
		if (area != 0) {
			DestroyCloud(area - 1);
		}
		InstantiateCloud(area, m_map_cloud);
	}

	/// <summary>
	/// Removes the clouds under the most recently opened area, where OpenArea placed the opening
	/// cloud.
	/// </summary>
	public void DestroyOpenCloud()
	{
		DestroyCloud(m_area_open_step - 1);
	}

	public void LoadMapShip()
	{
		m_map_ship = new MapShip();
		m_map_ship.Load();
	}

	protected GameObject GetUIPrefab()
	{
		GameObject ui_prefab = m_ui_prefab;
		if (MapUI.IsEnableMapUI2 && m_ui2_prefab != null)
		{
			ui_prefab = m_ui2_prefab;
		}
		return ui_prefab;
	}

	/// <summary>
	/// The UI is created inside the "map" group, and the new MapUI gets a back-reference to
	/// MapMain, which it needs before any state check runs.
	/// </summary>
	protected virtual void LoadUI()
	{
		UIManager.BeginGroup("map");
		GameObject obj = UIManager.Create(GetUIPrefab(), PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center, null);
		m_map_main.m_map_ui = obj.GetComponent<MapUI>();
		m_map_main.m_map_ui.SetMapMain(m_map_main);
		UIManager.EndGroup();
	}

    /// <summary>
    /// Only the 2D icon objects of the hubs are destroyed; the 3D hub objects and the area data are
    /// left in place.
    /// </summary>
    public void DestroyHub()
    {
        if (m_area != null)
        {
            for (int j = 0; j < m_area.Length; j++)
            {
                for (int i = 0; i < m_area[j].GetHubsCount(); i++)
                {
                    if (m_area[j].GetHub(i).m_gameobject_2d)
                    {
                        Destroy(m_area[j].GetHub(i).m_gameobject_2d);
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only after a battle that was cleared. The return flag is consumed, so a second call
    /// returns false; the cleared flag is left as it is.
    /// </summary>
    public bool CheckBackFromRTS()
	{
		if (GameWork.s_map_start_data.m_is_battle_return && GameWork.s_map_start_data.m_is_battle_cleared)
		{
			GameWork.s_map_start_data.m_is_battle_return = false;
			return true;	
		}
		return false;
	}

	public virtual void CheckIngameTutorial() { }

    /// <summary>
    /// Returns 0 once the next area's id has any entry in UserDataManager.Areas, open or not;
    /// otherwise the hero id of that next area.
    /// </summary>
    public int GetJoinInHeroId()
    {
        if (UserDataManager.Areas.ContainsKey(GetNextAreaId()))
        {
            return 0;
        }
        else
        {
            return GetArea(GetNextAreaId()).GetHeroId();
        }
    }

    public int GetCurrentAreaId()
	{
		if (m_area == null)
		{
			return 0;
		}
		return m_area[m_current_area_index].GetId();
	}

	/// <summary>
	/// Reads the series id at m_area_open_step, so it needs the open areas to be a prefix and at
	/// least one closed id left.
	/// </summary>
	protected int GetNextAreaId()
	{
		return m_series.GetIds()[m_area_open_step];
	}

	/// <summary>
	/// Linear search by id that returns null for ids outside this series. Most callers dereference
	/// the result at once, so they expect ids of this series.
	/// </summary>
	protected MapArea GetArea(int id)
	{
		for (int i = 0; i < m_area.Length; ++i)
		{
			if (m_area[i].GetId() == id)
			{
				return m_area[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Unknown ids map to 0, the same result as the first area; for example, m_prologue_story of 0
	/// gives index 0.
	/// </summary>
	protected int GetAreaIDToIndex(int id)
	{
		for (int i = 0; i < m_area.Length; ++i)
		{
			if (m_area[i].GetId() == id)
			{
				return i;
			}
		}

		return 0;
	}

	/// <summary>
	/// A hub id of 0 means no cultivate target. Otherwise the course that ends at that hub's index
	/// is enabled when one exists.
	/// </summary>
	protected void CourseEnable(int area, int hub)
	{
		if (hub != 0)
		{
			MapCourse mp = GetArea(area).GetCourseFromStartEnd(GetArea(area).GetHubIndexFromID(hub));

			if (mp != null)
			{
				mp.Enable();
			}
		}
	}

	/// <summary>
	/// Without force, the hub is enabled only when QuestUtil returns at least one user quest for
	/// that area and hub.
	/// </summary>
	protected void HubEnable(int area, int hub, bool force = false)
	{
		if (hub != 0)
		{
			if (!force)
			{
				if (QuestUtil.GetUserQuestsByAreaAndHub(area, hub, true).Count == 0)
				{
					return;
				}
			}

			MapHub mp = GetArea(area).GetHubFromID(hub);
			mp.Enable();
		}
	}

	protected void HubInvisible(int area, int hub)
	{
		if (hub != 0)
		{
			MapHub mp = GetArea(area).GetHubFromID(hub);

            mp.Invisible();
		}
	}

	protected void HubSetDisabledColor(int area, int hub)
	{
		if (hub != 0)
		{
			MapHub mp = GetArea(area).GetHubFromID(hub);
			mp.SetDisabledColor();
		}
	}


	/// <summary>
	/// These getters dereference the area and hub directly, so both ids must exist in this series.
	/// </summary>
	public bool IsHubEnable(int area_id, int hub_id)
	{
		return GetArea(area_id).GetHubFromID(hub_id).GetActive();
	}

	public Vector3 GetHubPosition(int area_id, int hub_id)
	{
		return GetArea(area_id).GetHubFromID(hub_id).m_gameobject_3d.transform.position;
	}

	public int GetAreaMax()
	{
		return m_area.Length;
	}

	public GameObject GetHubIconObject(int area_id, int hub_id)
	{
		return GetArea(area_id).GetHubFromID(hub_id).m_gameobject_2d;
	}

	/// <summary>
	/// True when the quest's cultivate map id is at or beyond the last id of the series; with ids
	/// {101, 102, 103}, a cultivate id of 103 gives true and 102 gives false.
	/// </summary>
	public bool IsEpilogue(SvQuestData detail)
	{
		return detail.cultivate_map_id >= m_series.GetIds()[m_series.GetIds().Length - 1];
	}

    public virtual bool GetHubProductResourse()
    {
        return false;
    }

	public bool IsTresureIconPlaying()
	{
		return m_area[m_current_area_index].GetHub(m_current_hub_index).IsTresureIconPlaying();
	}

	/// <summary>
	/// True when the current area is the last open area that LoadArea loaded.
	/// </summary>
	public bool IsLastArea()
	{
		return m_current_area_index == m_area_open_step - 1;
	}

	public int GetMapSeries()
	{
		return m_map_series;
	}

	/// <summary>
	/// Restores the pending prologue, then builds m_area parallel to the series ids. Only ids
	/// recorded as true in UserDataManager.Areas are opened; ids recorded as false stay closed.
	/// Each opened area also gets the FirstHubEnable hook.
	/// </summary>
	protected virtual void SetAreaData()
	{
		m_prologue_story = PlayerPrefs.GetInt("prologue_story" + m_map_series, 0);
		m_series = DataTableManager.GetData<MapSeries>(m_map_series);
		m_area = new MapArea[m_series.GetIds().Length];

		for (int i = 0; i < m_area.Length; ++i)
		{
			m_area[i] = DataTableManager.GetData<MapArea>(m_series.GetIds()[i]);
		}
		foreach (int id in m_series.GetIds())
		{
			if (UserDataManager.Areas.ContainsKey(id))
			{
				if (UserDataManager.Areas[id])
				{
					GetArea(id).Open();
					FirstHubEnable(id);
				}
			}
		}
	}
	protected virtual void FirstHubEnable(int area)
	{
	}

	public void ClearAreaData()
	{
		foreach (MapArea item in m_area)
		{
			item.Clear();
		}
	}

	/// <summary>
	/// Three cases: an open area gets its background at x = width * 2272, its objects with
	/// OnClickMapButton as the click handler, and its terminate course enabled when the next area
	/// is open too; it then adds its width and advances the open step. A closed area right after an
	/// open one, other than the first or last area, only has its root shifted to the current width
	/// and the cloud moved onto it. Any other area is left untouched.
	/// </summary>
	private void LoadArea(int area_index)
	{
		if (area_index >= m_area.Length)
		{
			return;
		}

		if (m_area[area_index].IsOpen())
		{
			UIWidget wgt = m_area[area_index].LoadBG(m_map_object_root[area_index].transform, (m_map_total_width) * 2272.0f);
			m_map_main.m_map_camera.AddWidgets(wgt);

			m_area[area_index].LoadObjects(m_map_object_root[area_index].transform, new MapHub.OnClickDelegate(OnClickMapButton));

			// Next area is open
			if (area_index < m_area.Length - 1 && m_area[area_index + 1].IsOpen())
			{
				MapCourse mc = m_area[area_index].GetTerminateCourse();
				if (mc != null)
				{
					mc.Enable();
				}
			}
			m_map_total_width += m_area[area_index].GetWidth();
			++m_area_open_step;
		}
		else if (area_index != 0 && m_area[area_index - 1].IsOpen() && area_index < m_area.Length - 1)
		{
			m_map_object_root[area_index].transform.localPosition = new Vector3(m_map_total_width * 2272.0f, 0.0f, 0.0f);
			ArrangeCloud(area_index);
		}
	}

	/// <summary>
	/// Returns quietly when the quest's area is not in this series; the hub itself is expected to
	/// exist.
	/// </summary>
	public void TresureIconDisable(SvQuestData detail)
	{
		MapArea area = GetArea(detail.area_id);
		if (area == null)
		{
			return;
		}

		MapHub hub = area.GetHubFromID(detail.position_id);
		if (MapHub.IsTreasure(hub.GetHubType()))
		{
			hub.DisableTresureIcon();
		}
	}

	/// <summary>
	/// Check maps state.
	/// </summary>
	public void CheckMapState()
	{
		// The order matters: badges and the area and chapter buttons are reset first, hubs are
		// enabled before SetupDisableObject reads them, and CheckCourseOpen may turn on the
		// area-open button that CheckAreaState then reads for the balloons.
		foreach (MapArea item in m_area)
		{
			item.BadgeClear();
		}
		m_map_main.m_map_ui.SetAreaOpenButton(false, false);
		m_map_main.m_map_ui.SetChapterOpenButton(false, 0);
		CheckHubOpen();

		foreach (MapArea area in m_area)
		{
			area.SetupDisableObject();
		}

		CheckCourseOpen();
		CheckAreaState();

		// The last quest's courses are not enabled by CheckCourseOpen, so its map object is
		// re-enabled here only when its course is missing or already active.
		SvQuestData data = QuestUtil.GetLastBaseQuest();
		if (data != null && data.cultivate_id1 != 0)
		{
			int index = GetAreaIDToIndex(data.area_id);
			MapArea area = m_area[index];
			MapCourse course = area.GetCourseFromStartEnd(area.GetHubIndexFromID(data.cultivate_id1));
			//コースがない又はアクティブである
			if (course == null || course.GetActive())
			{
				if (data.enable_map_object != 0)
				{
					area.EnableDisabledMapObject(data.enable_map_object, true, null);
				}
			}
		}
	}

	/// <summary>
	/// Event and expedition series show no balloons. Otherwise a balloon appears when the next area
	/// is open, or when this area is open, the next is closed and the area-open button is enabled;
	/// the last area always gets false.
	/// </summary>
	public virtual void CheckAreaState()
	{
		for (int i = 0; i < m_area.Length; ++i)
		{
			m_area[i].CalcProductResources();
			m_area[i].SetBadge();
            if (m_map_series != GameDef.MAP_SERIES_EVENT && m_map_series != GameDef.MAP_SERIES_EXPEDITION)
			{
				bool nextAreaOpen = false;
				if (i < m_area.Length - 1)
				{
					nextAreaOpen = m_area[i + 1].IsOpen();
					
					if (m_area[i].IsOpen() && !nextAreaOpen)
					{
						nextAreaOpen = m_map_main.m_map_ui.GetIsAreaOpenButtonEnable(true);
					}
				}
				m_area[i].SetBalloon(nextAreaOpen);
			}
		}
	}

	public MapSeries GetSeries()
	{
		return m_series;
	}

	/// <summary>
	/// Walks the user quests of this series. Cleared quests hide treasure icons and enable their
	/// courses, buttons and map objects, except the last quest, whose courses stay inactive so that
	/// CourseOpen, which only draws inactive courses, can animate them. Uncleared playable quests
	/// add a badge, and uncleared main or expedition quests mark their hub as next.
	/// </summary>
	private void CheckCourseOpen()
	{
		foreach (SvQuestAllData data in QuestUtil.GetUserQuestBySeries(m_series.GetIds()))
		{
			SvQuestData quest = QuestUtil.GetBaseQuestByID(data.quest_id);
			if (quest.type == GameDef.QUEST_FRIEND_SHARE)
			{
				MapHub hub = GetArea(quest.area_id).GetHubFromID(quest.position_id);
				hub.SetFriendShare(true);
			}
			if (data.is_cleared == 1)
			{
                TresureIconDisable (quest);
				if (QuestUtil.GetLastQuestId() == data.quest_id) { continue; }
				CourseEnable(quest.area_id, quest.cultivate_id1);
				CourseEnable(quest.area_id, quest.cultivate_id2);
				CourseEnable(quest.area_id, quest.cultivate_id3);
				CheckAreaOpenButton(quest);
				if (quest.enable_map_object != 0)
				{
					GetArea(quest.area_id).EnableDisabledMapObject(quest.enable_map_object, true, null);
				}
			}
			else
			{
				if (QuestUtil.IsPlayableQuest(quest.type))
				{
					IncrementBadge(quest);
				}
				if ((quest.type == GameDef.QUEST_MAIN) || (quest.type == GameDef.QUEST_EXPEDITION))
				{
					SetNextIcon(quest,	true);
				}
			}
		}
	}

	private void IncrementBadge(SvQuestData detail)
	{
		MapHub mp = GetArea(detail.area_id).GetHubFromID(detail.position_id);
		mp.IncrementBadge();
	}

	private void SetNextIcon(SvQuestData detail, bool b)
	{
		MapHub mp = GetArea(detail.area_id).GetHubFromID(detail.position_id);
		mp.SetNext(b);
	}

	/// <summary>
	/// Shows the chapter button when the cultivate map id is neither recorded in
	/// UserDataManager.Areas nor part of this series. Otherwise it shows the area button, unless,
	/// outside the epilogue, the id is a series id that is already recorded, or hard mode's next
	/// hard area has no unlocking clear.
	/// </summary>
	private void CheckAreaOpenButton(SvQuestData detail)
	{
		if (detail.cultivate_map_id != 0)
		{
			bool current_area_open = true;
			if (UserDataManager.Areas.ContainsKey(detail.cultivate_map_id))
			{
				current_area_open = false;
			}

			foreach (int id in m_series.GetIds())
			{
				if (detail.cultivate_map_id == id)
				{
					current_area_open = false;
				}
			}

			bool area_open_button = true;
			bool area_open_button_epilogue = IsEpilogue(detail);
			if (!area_open_button_epilogue)
			{
				foreach (int id in m_series.GetIds())
				{
					if (detail.cultivate_map_id == id)
					{
						if (UserDataManager.Areas.ContainsKey(id))
						{
							area_open_button = false;
						}
					}
				}

				// ハードのチャプターの次の章のノーマルのcultivate_map_idが入っているのでこれで処理する
				if (m_is_hard_mode && !IsNextHardOpen(detail.area_id))
				{
					area_open_button = false;
				}
			}

			if (current_area_open)
			{
				m_map_main.m_map_ui.SetChapterOpenButton(true, detail.cultivate_map_id);
			}
			else if (area_open_button)
			{
				m_map_main.m_map_ui.SetAreaOpenButton(true, area_open_button_epilogue);
			}
		}
	}

	/// <summary>
	/// Determines if is next hard open the specified area.
	/// </summary>
	/// <returns><c>true</c> if is next hard open the specified area; otherwise, <c>false</c>.</returns>
	/// <param name="area">Currnet Nomal Area</param>
	public bool IsNextHardOpen(int area)
	{
		int next_hard_area = BaseDataManager.GetMapData(area + 1).base_area;
		foreach (SvQuestAllData quest in UserDataManager.Quests.Values)
		{
			if (quest.is_cleared != 0)
			{
				SvQuestData data = QuestUtil.GetBaseQuestByID(quest.quest_id);
				if (data.area_id == next_hard_area)
				{
					if (data.cultivate_map_id != 0)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Cleared expedition quests grey out their hub. The last quest is skipped as in
	/// CheckCourseOpen, so its target hubs stay disabled until the course animation activates them.
	/// Subclasses add extra hubs through HubEnableAdditive afterwards.
	/// </summary>
	protected virtual void CheckHubOpen()
	{
		foreach (SvQuestAllData data in QuestUtil.GetUserQuestBySeries(m_series.GetIds()))
		{
			SvQuestData quest = QuestUtil.GetBaseQuestByID(data.quest_id);
			if (data.is_cleared == 1)
			{
				if (quest.type == GameDef.QUEST_EXPEDITION)
				{
					HubSetDisabledColor(quest.area_id, quest.position_id);
				}
				if (QuestUtil.GetLastQuestId() == data.quest_id) { continue; }
				HubEnable(quest.area_id, quest.cultivate_id1);
				HubEnable(quest.area_id, quest.cultivate_id2);
				HubEnable(quest.area_id, quest.cultivate_id3);
				SetNextIcon(quest, false);
			}
		}
		HubEnableAdditive();
	}
	protected virtual void HubEnableAdditive()
	{
	}

	/// <summary>
	/// When the step reaches ids.Length - 1, no area is opened; with 5 ids, indices 0 to 3 can open
	/// here. In that case, when the last quest id is 719, the camera pans to the hub of quest 725
	/// over 0.8 s and its list opens after 1.0 s.
	/// </summary>
	public void OpenArea()
	{
		if (m_area_open_step >= m_series.GetIds().Length - 1)
		{
			if (QuestUtil.GetLastQuestId() == 719)
			{
				SvQuestData data = BaseDataManager.GetBaseData().questList[725];
				float SEC = 0.8f;
				LookAtHub(data.area_id, data.position_id, Vector3.zero, SEC);
				StartCoroutine(WaitForCamMove(data, SEC + 0.2f));
			}
			PlayAreaBGM();
			return;
		}
		// The area is marked open locally and then loaded. The second LoadArea sees the step
		// already incremented, so it handles the following area: with step 2, the first call loads
		// area 2 and sets the step to 3, and the second shifts area 3's root and moves the closed
		// cloud off area 2.
		UserDataManager.Areas[m_series.GetIds()[m_area_open_step]] = true;
		m_area[m_area_open_step].Open();
		LoadArea(m_area_open_step);
		LoadArea(m_area_open_step);

		// The opening cloud goes on the newly opened area, whose index is now m_area_open_step -
		// 1.
		InstantiateCloud(m_area_open_step - 1, m_map_cloud_open);
		m_map_main.m_map_camera.CalculateWidgets();
		m_map_main.SetAreaOpenAnimationStart();

		int id = m_area_open_step - 1;
		// The index is clamped so it cannot go below 0.
		if (id < 0) { id = 0; }
		// プロローグがあったら開いたエリアのIDをセットしていく。
		if (m_area[id].GetPrologue() != "NONE")
		{
			int drama_id = m_area[id].GetId();
			m_prologue_story = drama_id;
			PlayerPrefs.SetInt("prologue_story" + m_map_series, m_prologue_story);
		}
	}

	/// <summary>
	/// Requires a current area index of at least 1, since it uses the previous area's terminate
	/// course and root. The first hub's badges are rebuilt from the quests QuestUtil returns for
	/// area m_current_area_index + 1 and hub 1. The balloon loop, unlike CheckAreaState, does not
	/// require the area itself to be open.
	/// </summary>
	public void OpenFirstHub()
	{
		MapCourse mp = m_area[m_current_area_index - 1].GetTerminateCourse();
		if (mp != null)
		{
			mp.Activate();
		}

		MapHub current_hub = m_area[m_current_area_index].GetHub(0);
		current_hub.Activate();

		List<SvQuestAllData> quests = QuestUtil.GetUserQuestsByAreaAndHub(m_current_area_index + 1, 1);
		foreach (SvQuestAllData item in quests)
		{
			current_hub.IncrementBadge();
			if (QuestUtil.GetBaseQuestByID(item.quest_id).type == GameDef.QUEST_MAIN)
			{
				current_hub.SetNext(true);
			}
		}
		current_hub.SetBadge();

		for (int i = 0; i < m_area.Length; ++i)
		{
            if (m_map_series != GameDef.MAP_SERIES_EVENT && m_map_series != GameDef.MAP_SERIES_EXPEDITION)
			{
				bool nextAreaOpen = false;
				if (i < m_area.Length - 1)
				{
					nextAreaOpen = m_area[i + 1].IsOpen();
					
					if (!nextAreaOpen)
					{
						nextAreaOpen = m_map_main.m_map_ui.GetIsAreaOpenButtonEnable(true);
					}
				}
				m_area[i].SetBalloon(nextAreaOpen);
			}
		}

		m_map_ship.MoveToHub(m_area[m_current_area_index], m_area[m_current_area_index - 1], current_hub.GetID(), m_map_object_root[m_current_area_index].transform, m_map_object_root[m_current_area_index - 1].transform, false, null, 5.0f);
	}

	public void PlayAreaBGM()
	{
		if (!m_auto_change_bgm) { return; }
		m_current_bgm = m_area[m_current_area_index].GetBGM();
        BgmManager.StartBGM (m_current_bgm);
	}

	public void SetAutoChangeBGM(bool b)
	{
		m_auto_change_bgm = b;
	}

	/// <summary>
	/// A stored callback replaces the default ItemGotDialogClosed chain and is cleared afterwards,
	/// so the next dialog starts from the default. The tutorial request runs in both cases.
	/// </summary>
	protected virtual void ItemClosed(WindowResponse.Reply rep)
	{
		if (m_item_closed_delegate == null)
		{
			ItemGotDialogClosed(rep);
		}
		else
		{
			m_item_closed_delegate(rep);
		}
		m_item_closed_delegate = null;

		TutorialManager.RequestIngameTutorial_QuestEnd();
	}

	/// <summary>
	/// Without battle result data, the dialog closes at once with Accept. Otherwise the close chain
	/// becomes ship window, then landmark window, then ItemClosed, skipping the windows that have
	/// nothing to show.
	/// </summary>
	public virtual void ItemDetailDialog(System.Action<WindowResponse.Reply> closed = null, bool treasure = false)
	{
		m_item_closed_delegate = closed;
		System.Action<WindowResponse.Reply> dialogClosed = ItemClosed;
		if (GameWork.s_btl_result_data == null || GameWork.s_btl_result_data.result_data == null)
		{
			dialogClosed(WindowResponse.Reply.Accept);
			return;
		}

		SeManager.PlayJingle("ME_03");
		if (GameWork.s_btl_result_data.result_data.win_ship_list != null && GameWork.s_btl_result_data.result_data.win_ship_list.Length > 0)
		{
			dialogClosed = ItemShipGotDialog;
		}
		else if (GameWork.s_btl_result_data.result_data.win_landmark != 0)
		{
			dialogClosed = ItemLandmarkGotDialog;
		}

		if (treasure)
		{
			// In hard mode the achievement is marked as received here, on the treasure path, so
			// HardModeAchievementGotWindow skips its dialog later.
			SvAchievement hard_opn_achievement = GameWork.s_map_start_data.m_hard_achievement;
			if(m_is_hard_mode && hard_opn_achievement != null && hard_opn_achievement.is_receivable == 1)
			{
				hard_opn_achievement.is_receivable = 0;
			}

			SvQuestRewardData[] rewards = GameWork.s_btl_result_data.result_data.rewards;
			SvQuestRewardCrewData[] crew = GameWork.s_btl_result_data.result_data.crews;
			// Slots 0 to 2 hold gold, food and CP; other rewards fill from slot 3 on, and the
			// unused slots stay null. For example, win_gold 100 with rewards [gold 50, item X]
			// gives slot 0 = 150, slot 3 = X and slot 4 = null.
			SvItemData[] battle_result_datas = new SvItemData[(rewards != null ? rewards.Length : 0) + 3];
			long[] crew_ids = new long[crew != null ? crew.Length : 0];

			for (int i = 0; i < crew_ids.Length; ++i)
			{
				crew_ids[i] = crew[i].crew_id;
			}

			battle_result_datas[0] = new SvItemData();
			battle_result_datas[0].category = ItemDef.GOLD;
			battle_result_datas[0].num = GameWork.s_btl_result_data.result_data.win_gold;
			battle_result_datas[1] = new SvItemData();
			battle_result_datas[1].category = ItemDef.FOOD;
			battle_result_datas[1].num = GameWork.s_btl_result_data.result_data.win_food;
			battle_result_datas[2] = new SvItemData();
			battle_result_datas[2].category = ItemDef.CP;
			battle_result_datas[2].num = GameWork.s_btl_result_data.result_data.win_cp;

			int index = 0;
			if (rewards != null && rewards.Length > 0)
			{
				foreach (SvQuestRewardData item in rewards)
				{
					switch (item.reward_data.category)
					{
						case ItemDef.GOLD:
							battle_result_datas[0].num += item.reward_data.num;
							break;
						case ItemDef.FOOD:
							battle_result_datas[1].num += item.reward_data.num;
							break;
						case ItemDef.CP:
							battle_result_datas[2].num += item.reward_data.num;
							break;
						default:
							battle_result_datas[3 + index] = item.reward_data;
							++index;
							break;
					}
				}
			}

			// The counts of all filled slots are added up; when they total 0 and no crew was won,
			// the item dialog is skipped and the chain continues with Accept.
			int sum = 0;
			foreach (SvItemData win_item in battle_result_datas)
			{
				if (win_item != null)
				{
					sum += win_item.num;
				}
			}
			if ((sum != 0) || ((crew_ids != null) && (crew_ids.Length > 0))) 
			{
				ItemUtil.ShowItemGetDialog(battle_result_datas, crew_ids, dialogClosed);
			}
			else
			{
				dialogClosed(WindowResponse.Reply.Accept);
			}
		}
		else
		{
			// The non-treasure path shows the quest-clear screen with the won resources, or
			// continues at once when there is no last quest.
			SvQuestData data = QuestUtil.GetLastBaseQuest();
			if (data != null)
			{
				bool is_travel_event = QuestUtil.IsTravelEventArea(data.area_id);
				MapQuestClearDirection.Open(true,
											is_travel_event,
											GameWork.s_btl_result_data.result_data.win_gold,
											GameWork.s_btl_result_data.result_data.win_food,
											dialogClosed, Localization.Get("QUEST_CLEAR"),
											GameWork.s_btl_result_data.result_data.win_cp,
											GameWork.s_btl_result_data.result_data.guild_cmd_reward,
											QuestUtil.IsReplayable(),
											GameWork.s_btl_result_data.is_tapjoy_btn_enable);
			}
            else
            {
                dialogClosed(WindowResponse.Reply.Accept);
            }
		}
	}

	/// <summary>
	/// The landmark window follows the ship window only when a landmark was won; either way,
	/// ItemClosed ends the chain.
	/// </summary>
	private void ItemShipGotDialog(WindowResponse.Reply closed)
	{
		System.Action<WindowResponse.Reply> endFunc = ItemClosed;
		if (GameWork.s_btl_result_data.result_data.win_landmark != 0)
		{
			endFunc = ItemLandmarkGotDialog;
		}
		MapShipGotWindow.Open(GameWork.s_btl_result_data.result_data.win_ship_list, endFunc);
	}

	private void ItemLandmarkGotDialog(WindowResponse.Reply closed)
	{
		System.Action<WindowResponse.Reply> endFunc = ItemClosed;
		MapLandmarkGotWindow.Open(GameWork.s_btl_result_data.result_data.win_landmark, endFunc);
	}

	/// <summary>
	/// Runs the hard achievement dialog, then the next-quest introduction. After that, it either
	/// animates the course to the last quest's first cultivate hub or, when there is none, handles
	/// the area and chapter open buttons and then the new-quest list.
	/// </summary>
	public void ItemGotDialogClosed(WindowResponse.Reply rep)
	{
		HardModeAchievementGotWindow(delegate
		{
			IntroductionNextQuest(delegate
			{
				if (QuestUtil.GetLastCultivateId(0) != 0)
				{
					// The step starts at 0 so DrawCourseEndCheck can move on to cultivate ids 1
					// and 2.
					m_cultivate_step = 0;
					m_current_area_index = GetAreaIDToIndex(QuestUtil.GetLastAreaId());
					CourseOpen(m_current_area_index, m_area[m_current_area_index].GetHubIndexFromID(QuestUtil.GetLastCultivateId(0)));
					PlayAreaBGM();
				}
				else
				{
					int map_id = QuestUtil.GetLastBaseQuest().cultivate_map_id;
					// Button handling only applies when the quest opens a map that has no entry in
					// UserDataManager.Areas yet.
					if (map_id != 0 && (!UserDataManager.Areas.ContainsKey(map_id)))
					{
						bool area_open_button = true;
						foreach (int id in m_series.GetIds())
						{
							if (map_id == id)
							{
								area_open_button = false;
							}
						}

						int nextAreaNo = BaseDataManager.GetMapData(map_id).base_area;
						bool is_next_hard_open = true;
						if (m_is_hard_mode)
						{
							// ハードモードなら次が解放されているか判定を行う
							if (!IsNextHardOpen(QuestUtil.GetLastBaseQuest().area_id))
							{
								is_next_hard_open = false;
							}
						}

						// A map id outside this series leads to the chapter button instead of the
						// area button.
						if (area_open_button)
						{
							m_map_main.m_map_ui.SetChapterOpenButton(area_open_button, map_id);
						}
						else
						{
							SvQuestData last_data = QuestUtil.GetLastBaseQuest();
							// These fixed quest ids skip the area button, finish the epilogue at
							// once and end the chain without opening the quest list.
							if (last_data.id == 110)
							{
								CheckAreaState();
								TresureIconDisable(last_data);
								FinishEpilogueDrama();
								return;
							}
							else if (last_data.id == 719)
							{
								CheckAreaState();
								TresureIconDisable(last_data);
								FinishEpilogueDrama();
								return;
							}
							else if (last_data.id == 2001620)
							{
								CheckAreaState();
								TresureIconDisable(last_data);
								FinishEpilogueDrama();
								return;
							}

							m_map_main.m_map_ui.SetAreaOpenButton(is_next_hard_open, IsEpilogue(last_data));
						}
						CheckAreaState();
					}

					// The treasure icon is hidden on both branches before the quest-list step.
					SvQuestData item_quest_data = QuestUtil.GetLastBaseQuest();
					if (item_quest_data != null)
					{
						TresureIconDisable(item_quest_data);
					}
					OpenShareQuestDialogOrQuestList(map_id);
				}
			});
		});
	}

	/// <summary>
	/// Opens the share quest dialog or quest list.
	/// </summary>
	/// <param name="cultivate_map_id">エリア開放フラグ</param>
	public void OpenShareQuestDialogOrQuestList(int cultivate_map_id)
	{
		DialogInsertionManager.Instance.EvalInsertion(
			InsertionPlaceDef.AFTER_NORMAL_QUEST,
			InsertionDialogType.RaidBossDiscovered,
			InsertionDialogType.OccuredShareQuest,
			InsertionDialogType.OccuredUnlockedQuest
		);
		if (DialogInsertionManager.Instance.IsAnyDialogActive)
		{
			return;
		}

		SetNomalState(false);

		if (cultivate_map_id != 0)
		{
			return;
		}

		if (UserDataManager.NewQuests == null)
		{
			// With no new quests, a glory last quest is cleared here, since the later clearing
			// step is not reached.
			if (QuestUtil.IsGrolyQuest(QuestUtil.GetLastQuestId()))
			{
				QuestUtil.ClearLastQuest();
			}
			return;
		}

		SvQuestAllData newQuest = null;
		SvQuestData newQuestData = null;
		foreach (SvQuestAllData item in UserDataManager.NewQuests)
		{
			newQuestData = QuestUtil.GetBaseQuestByID(item.quest_id);
			if (newQuestData == null)
			{
                continue;
			}

			if (newQuestData.type != GameDef.QUEST_MAIN)
			{
				continue;
			}

			newQuest = item;
			break;
		}

		UserDataManager.ClearNewQuestWork();

		if (newQuest == null)
		{
			return;
		}

		if (QuestUtil.IsEventQuest(newQuestData.id))
		{
			return;
		}

		SvQuestData data = QuestUtil.GetLastBaseQuest();
		if (data != null && data.cultivate_id1 != 0)
		{
			MapArea mapArea = GetArea(data.area_id);
			MapHub mapHub = mapArea.GetHubFromID(data.cultivate_id1);
			if(MapHub.IsTreasure(mapHub.GetHubType()))
			{
				return;
			}
		}

		QuestUtil.ClearLastQuest();
		m_map_main.SetProcNull();
		is_sequence_end = true;
		if (!TutorialManager.IsTutorial)
		{
			StartCoroutine(WaitThenOpenQuestList(newQuestData));
		}
	}

	private IEnumerator WaitThenOpenQuestList(SvQuestData quest)
	{
		yield return new WaitForSeconds(0.15f);
		OpenQuestList(quest);
	}

	/// <summary>
	/// Returns quietly when the quest, area, hub or 3D object is missing. The camera jumps to the
	/// hub before the click handler runs, and that handler returns early while a MapMain proc is
	/// running.
	/// </summary>
	public void OpenQuestList(SvQuestData quest, bool force_select = false)
	{
		if(quest == null)
		{
			return;
		}
		
		MapArea mapArea = GetArea(quest.area_id);
		if(mapArea == null)
		{
			return;
		}
		
		MapHub mapHub = mapArea.GetHubFromID(quest.position_id);
		if(mapHub == null)
		{
			return;
		}
		
		GameObject ob = mapHub.m_gameobject_3d;
		if(ob == null)
		{
			return;
		}

		Vector3 pos = ob.transform.position;
		m_map_main.m_map_camera.SetPosition(pos);
		OnClickMapButton(quest.area_id,quest.position_id, force_select, quest);
	}

	/// <summary>
	/// Calls back at once unless this is hard mode and the achievement is still receivable. The
	/// rewards are joined with "、", each wrapped in 「」. The callback runs only after the server
	/// receive completes.
	/// </summary>
	private void HardModeAchievementGotWindow(System.Action callback)
	{
		SvAchievement achievement = GameWork.s_map_start_data.m_hard_achievement;
		if (!m_is_hard_mode || (m_is_hard_mode && (achievement == null || achievement.is_receivable == 0)))
		{
			callback();
			return;
		}

		string reward_items = string.Empty;
		bool is_first_item = true;
		foreach(SvItemData item in achievement.reward_list)
		{
			if (!is_first_item)
			{
				reward_items += "、";
			}
			is_first_item = false;
			reward_items += "「" + ItemUtil.CreateItemText(item.category, item.id, item.num) + "」";
		}
		string dialogMessages = string.Format(Localization.Get("MAP_UI_HARD_ACHIEVEMENT_TEXT"), achievement.val, reward_items);

		UIDialogData data = new UIDialogData(
			Localization.Get("MAP_UI_HARD_ACHIEVEMENT_CAPTION"),
			dialogMessages,
			DialogBase.Type.Confirm,
			Localization.Get("DIALOG_BUTTON_OK"),
			Localization.Get("DIALOG_BUTTON_OK")
		);

		DialogMessage.Open
		(
			data,
			null,
			(WindowResponse.Reply rep) =>
			{
				achievement.is_receivable = 0;
				m_map_main.m_map_communication.ReceiveHardModeAchievement(
					delegate{
						callback();
					}
				);
			},
			false
		);
	}

	/// <summary>
	/// Shows the dialog only while the static new-season flag is set, clearing the flag first. The
	/// callback runs only on Accept, so any other reply ends the chain.
	/// </summary>
	private void openDialogForNewSeason(System.Action callback, DIALOG_KIND dialogKind)
	{
		if (MapMain.s_new_season_intro)
		{
			MapMain.s_new_season_intro = false;
			DialogMessage.Open(dialogKind, null,
				(WindowResponse.Reply rep) =>
				{
					if (rep == WindowResponse.Reply.Accept)
					{
						callback();
					}
				});
		}
		else
		{
			callback();
		}
	}

	/// <summary>
	/// Same gate with a text dialog; on this path, s_new_season_intro is not reset.
	/// </summary>
	private void openDialogForNewSeason(System.Action callback, string context)
	{
		if (MapMain.s_new_season_intro)
		{
			UIDialogData data = new UIDialogData(
				Localization.Get("DIALOG_NEW_QUEST_OPEND_TITLE"),
				context,
				DialogBase.Type.NoCancel,
				Localization.Get("DIALOG_BUTTON_OK"),
				Localization.Get("DIALOG_BUTTON_LATER")
			);
			DialogMessage.Open
			(
				data,
				null,
				(WindowResponse.Reply reprep) =>
				{
					if (reprep == WindowResponse.Reply.Accept)
					{
						callback();
					}
				},
				false
			);
		}
		else
		{
			callback();
		}
	}

	/// <summary>
	/// When a quest is found, a playable one gets a Yes/No dialog whose Accept jumps to that
	/// quest's map, while a locked one gets an OK notice; the callback runs in both. The last base
	/// quest must exist.
	/// </summary>
	private void IntroductionNextQuest(System.Action callback)
	{
		SvQuestData data = QuestUtil.GetLastBaseQuest();
		int open_quest_id = 0;
		// Only special and character quests look for a quest whose activate_parameter names this quest; the
		// first match wins.
		if (data.type == GameDef.QUEST_CHARACTER || data.type == GameDef.QUEST_SPECIAL)
		{
			foreach (SvQuestData q in BaseDataManager.GetBaseData().questList.Values)
			{
				if (q.activate_parameter == data.id)
				{
					open_quest_id = q.id;
					break;
				}
			}
		}

		if (open_quest_id > 0)
		{
			SvQuestData next_quest_data = QuestUtil.GetBaseQuestByID(open_quest_id);
			MapArea next_area = DataTableManager.GetData<MapArea>(next_quest_data.area_id);
			if (QuestUtil.CanPlayQuest(open_quest_id))
			{
				// クエストクリア後に次のクエストが開くことを教える
				UIDialogData d = new UIDialogData
				(
					Localization.Get("INTRODUCTION_NEXT_QUEST_TITLE"),
					string.Format(Localization.Get("INTRODUCTION_NEXT_QUEST_CONTEXT"), next_area.GetTitle(), next_quest_data.title_text),
					DialogBase.Type.NoYes,
					Localization.Get("INTRODUCTION_NEXT_QUEST_GO"),
					Localization.Get("INTRODUCTION_NEXT_QUEST_NO")
				);

				System.Action<WindowResponse.Reply> del = delegate(WindowResponse.Reply rep)
				{
					if (rep == WindowResponse.Reply.Accept)
					{
						QuestUtil.JumpQuestMap(open_quest_id);
					}

					callback();
				};

				DialogMessage.Open(d, null, del, true);
			}
			else
			{
				UIDialogData d = new UIDialogData(
					Localization.Get("INTRODUCTION_NEXT_QUEST_TITLE"),
					Localization.Get("INTRODUCTION_NEXT_QUEST_NOT_OPEN"),
					DialogBase.Type.Confirm,
					Localization.Get("INTRODUCTION_NEXT_QUEST_OK"),
					null
				);

				System.Action<WindowResponse.Reply> del = delegate(WindowResponse.Reply rep)
				{
					callback();
				};

				DialogMessage.Open(d, null, del, true);
			}
		}
		// マスターオブシーズ新規登場用ダイアログ
		else if (data.id == 719)
		{
			openDialogForNewSeason(callback, DIALOG_KIND.DIALOG_CONFIRM_MOVE_725_QUEST);
		}
		// チャプター3新規登場用ダイアログ
		else if (data.id == 2001620)
		{
			openDialogForNewSeason(callback, Localization.Get("DIALOG_NEW_QUEST_OPENED_CONTEXT_FOR_CHAPTER_THREE"));
		}
		else
		{
			callback();
		}
	}

	/// <summary>
	/// Checks a fixed list of series ids in order and returns the first whose ids contain the area,
	/// or 0 when none does or a table is missing. These are the series the area-select switch maps
	/// to scenes.
	/// </summary>
	private int findSeriesIdByAreaId(int area_id)
	{
		int series_id = 0;
		int[] SERIES_ID = new int[] { 1, 6, 7, 8, 12, 13 };
		for (int i = 0; i < SERIES_ID.Length; i++)
		{
			MapSeries data = DataTableManager.GetData<MapSeries>(SERIES_ID[i]);
			if (data == null)
			{
				continue;
			}

			for (int j = 0; j < data.GetIds().Length; j++)
			{
				int id = data.GetIds()[j];
				if (id == area_id)
				{
					series_id = SERIES_ID[i];
					return series_id;
				}
			}
		}
		return series_id;
	}

	/// <summary>
	/// Touch is locked while the camera tween runs, then the quest list opens.
	/// </summary>
	private IEnumerator WaitForCamMove(SvQuestData data, float duration)
	{
		UIManager.LockTouch();
		yield return new WaitForSeconds(duration);
		UIManager.UnlockTouch();
		OpenQuestList(data);
	}



	/// <summary>
	/// Returns false during the tutorial without touching the battle result. Otherwise it consumes
	/// the share-quest and locked-quest fields so they are handled once. It returns true when
	/// either exists and its in-game tutorial is done; if that tutorial is not done yet, it is
	/// requested and false is returned.
	/// </summary>
	public bool OpenOccuredQuestDialog()
	{
        bool open_locked = true;
		if (TutorialManager.IsTutorial)
		{
			return false;
		}

		SvQuestAllData[] share_data = GameWork.s_btl_result_data.open_friend_share_quests;
		int locked_data = GameWork.s_btl_result_data.open_locked_quest_id;
		GameWork.s_btl_result_data.open_friend_share_quests = null;
		GameWork.s_btl_result_data.open_locked_quest_id = -1;

		bool flag = false;

		// フレンドサポートクエストを開いたためチェック
		if (share_data != null && share_data.Length > 0)
		{
			if (TutorialManager.IsIngameTutorialDone(TutorialIngameDef.MAP_ShareQuest))
			{
				flag |= true;
			}
			else
			{
				TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.MAP_ShareQuest);
				return false;
			}
		}

		// 期間限定クエストを開いたためチェック
		if (locked_data > 0)
		{
			if (TutorialManager.IsIngameTutorialDone(TutorialIngameDef.MAP_EventArea))
			{
				flag |= open_locked;
			}
			else
			{
				TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.MAP_EventArea);
				return false;
			}
		}

		return flag;
	}

	/// <summary>
	/// An inactive course becomes the one to draw: the indices are stored, the rate is reset and
	/// MapMain starts the drawing. A missing or already active course goes straight to the
	/// insertion dialogs, or to normal state when none is shown.
	/// </summary>
	private void CourseOpen(int area_index, int hub_index)
	{
		m_current_course = m_area[area_index].GetCourseFromStartEnd(hub_index);

		if (m_current_course != null && !m_current_course.GetActive())
		{
			m_current_area_index = area_index;
			m_current_hub_index = hub_index;
			m_course_rate = 0.0f;

			m_map_main.SetDrawCourseInit();
		}
		else
		{
			DialogInsertionManager.Instance.EvalInsertion(
				InsertionPlaceDef.AFTER_NORMAL_QUEST,
				InsertionDialogType.RaidBossDiscovered,
				InsertionDialogType.OccuredShareQuest,
				InsertionDialogType.OccuredUnlockedQuest
			);
			if (!DialogInsertionManager.Instance.IsAnyDialogActive)
			{
				SetNomalState();
			}
		}
	}

	/// <summary>
	/// Touch stays locked until DrawCourseEndCheck unlocks it.
	/// </summary>
	public void CourseInit()
	{
        UIManager.LockTouch();
        m_current_course.EnableLine();
		m_current_course.SetLineRate(m_course_rate);
	}

	/// <summary>
	/// Returns true once the rate reaches 1 and saves the camera position; the line is set to full
	/// by DrawCourseEndCheck. At 60 fps, the 3-second rate grows by about 0.0056 per frame, so
	/// drawing takes about 180 frames.
	/// </summary>
	public bool DrawCourseProcess()
	{
		if (m_map_series == GameDef.MAP_SERIES_EXPEDITION || m_map_series == GameDef.MAP_SERIES_GLORY)
		{
			// Expedition and glory maps draw a course in 0.5 seconds; the others take 3 seconds
			// (rate 1/3 per second).
			m_course_rate += Time.deltaTime / 0.5f;
		}
		else
		{
			m_course_rate += Time.deltaTime / 3.0f;
		}

		if (m_course_rate >= 1.0f)
		{
			SaveCameraPosition();
			return true;
		}
		else
		{
			m_current_course.SetLineRate(m_course_rate);
			Vector2 end_pos =  m_current_course.GetLineEnd();
			// The 2D line end (x, y) becomes a world offset on x and z from the area root, so the
			// camera follows the tip of the line.
			Vector3 cam_pos = new Vector3(end_pos.x, 0, end_pos.y);

			SetCameraPosition(m_map_object_root[m_current_area_index].transform.position + cam_pos, false);

			return false;
		}
	}

	/// <summary>
	/// Works in two phases. The first call finishes the course, activates its hub and course, and
	/// starts the map-object effect, or marks the effect done at once; it returns false. A later
	/// call with the effect done moves to the next cultivate id. For cultivate ids (5, 7, 0), it
	/// draws to hub 5, then 7, and stops at 0 by unlocking touch and returning true.
	/// </summary>
	public bool DrawCourseEndCheck()
	{
		if (m_obj_effect_done)
		{
			m_obj_effect_done = false;
			++m_cultivate_step;
			if (m_cultivate_step < 3 &&  QuestUtil.GetLastCultivateId(m_cultivate_step) != 0)
			{
				// The area index is looked up from the area id, as elsewhere in this class.
				CourseOpen(GetAreaIDToIndex(QuestUtil.GetLastAreaId()), m_area[m_current_area_index].GetHubIndexFromID(QuestUtil.GetLastCultivateId(m_cultivate_step)));
				return false;
			}
			else
			{
            UIManager.UnlockTouch();
            return true;
			}
		}
		m_course_rate = 0.0f;
		m_current_course.SetLineRate(1f);
		m_area[m_current_area_index].GetHub(m_current_hub_index).Activate();
		m_current_course.Activate();

		SvQuestData data = QuestUtil.GetLastBaseQuest();
		if (data.enable_map_object != 0)
		{
			m_obj_effect_done = false;
			m_area[m_current_area_index].EnableDisabledMapObject(data.enable_map_object, false, delegate()
			{
					m_obj_effect_done = true;
			});
			return false;
		}
		m_obj_effect_done = true;
		return false;
	}

	/// <summary>
	/// Uis the open quest list.
	/// </summary>
	/// <returns><c>true</c>, if open quest list was opened, <c>false</c> otherwise.</returns>
	/// <param name="area_id">Area identifier.</param>
	/// <param name="hub_id">Hub identifier.</param>
	/// <param name="force_select">If set to <c>true</c> force select.</param>
	/// <param name="base_quest">Base quest.</param>
	public virtual bool GetUserQuest(int area_id, int hub_id, bool force_select = false, SvQuestData base_quest = null)
	{
		// Subclasses can add quests through the hook. An empty list returns false and opens no
		// window. With force_select, base_quest must be non-null, and its position in the sorted
		// list is preselected.
		List<SvQuestAllData> quests = QuestUtil.GetUserQuestsByAreaAndHub(area_id, hub_id);
		GetUserQuestAdditve(area_id, hub_id, quests);
		if (quests.Count == 0)
		{
			return false;
		}

		quests.Sort(QuestListSort);

		m_map_main.m_map_quest_list.SetHub(area_id, hub_id);
		m_map_main.m_map_quest_list.SetQuestList(quests.ToArray());

		if (force_select)
		{
			int idx = quests.FindIndex(delegate(SvQuestAllData a)
			{
				return a.quest_id == base_quest.id;
			});
			if (idx >= 0)
			{
				m_map_main.m_map_quest_list.SetForceSelect(true, idx);
			}
		}

		m_map_main.m_map_quest_list.Open();
		return true;
	}

	/// <summary>
	/// Clears the battle result follow-ups, then starts the battle for the last quest through a
	/// one-entry list at index 0; a last quest has to exist.
	/// </summary>
	public static SvQuestData OpenQuest()
	{
		GameWork.s_btl_result_data.open_friend_share_quests = null;
		GameWork.s_btl_result_data.open_locked_quest_id = -1;
		GameWork.s_btl_result_data.discovered_enemy = null;

		SvQuestData quest = QuestUtil.GetLastBaseQuest();

		SvQuestAllData[] alldata = new SvQuestAllData[1];
		alldata[0] = QuestUtil.GetLastUserQuest();

		MapMain.Instance.m_map_quest_list.SetHub(quest.area_id, quest.position_id);
		MapMain.Instance.m_map_quest_list.SetQuestList(alldata);
		MapMain.Instance.m_map_quest_list.Selected(MapQuestWindowResponse.Reply.StartRTS, 0);
		return quest;
	}

	/// <summary>
	/// Orders by higher priority first, then quests with a user record, then new ones, then
	/// uncleared before cleared, then lower type, then lower id. For example, priorities 5 and 3
	/// give 3 - 5 = -2, so a comes first.
	/// </summary>
	protected virtual int QuestListSort(SvQuestAllData a, SvQuestAllData b)
	{
		// Sort Priority Key
		SvQuestData quest_a = QuestUtil.GetBaseQuestByID(a.quest_id);
		SvQuestData quest_b = QuestUtil.GetBaseQuestByID(b.quest_id);
		if (quest_a.priority != quest_b.priority)
		{
			return quest_b.priority - quest_a.priority;
		}

		// Sort Fog Key
		int fog_key_a = (QuestUtil.GetUserQuestByID(a.quest_id) != null) ? 1 : 0;
		int fog_key_b = (QuestUtil.GetUserQuestByID(b.quest_id) != null) ? 1 : 0;
		if (fog_key_a == fog_key_b)
		{
			// Sort Quest Cleared Key
			if (a.is_new == b.is_new)
			{
				if (a.is_cleared == b.is_cleared)
				{
					if(quest_a.type == quest_b.type)
					{
						return a.quest_id - b.quest_id;
					}
					else
					{
						return quest_a.type - quest_b.type;
					}
				}
				else
				{
					return a.is_cleared - b.is_cleared;	
				}				
			}
			else
			{
				return b.is_new - a.is_new;
			}
		}
		else
		{
			return fog_key_b - fog_key_a;
		}
	}

	protected virtual void GetUserQuestAdditve(int area_id, int hub_id,  List<SvQuestAllData> quests)
	{
	}

	/// <summary>
	/// Gets the prologue drama.
	/// </summary>
	/// <returns>The prologue drama.</returns>
	public string GetPrologueDrama()
	{
		// With no pending prologue (0), GetAreaIDToIndex falls back to index 0.
		int idx = GetAreaIDToIndex(m_prologue_story);
		return m_area[idx].GetPrologue();
	}

	/// <summary>
	/// Finishs the prologue drama.
	/// </summary>
	public void FinishPrologueDrama(bool open_quest = true)
	{
		// The pending prologue is cleared and saved before hub 1 is clicked, so OnClickMapButton
		// opens the quest list instead of starting the prologue again.
		PlayAreaBGM();
		int area = m_prologue_story;
		m_prologue_story = 0;
		PlayerPrefs.SetInt("prologue_story" + m_map_series, m_prologue_story);
		if (open_quest)
		{
			OnClickMapButton(area, 1);
		}
	}

	/// <summary>
	/// Gets the epilogue drama.
	/// 新しいエリアの開通時に演出再生、ダイアログを表示する
	/// </summary>
	/// <returns>The epilogue drama.</returns>
	public string GetEpilogueDrama()
	{
		// Epilogue of the most recently opened area.
		return m_area[m_area_open_step - 1].GetEpilogue();
	}

	/// <summary>
	/// Finishs the epilogue drama.
	/// </summary>
	public void FinishEpilogueDrama()
	{
		// At or past the series' limit area, the BGM plays and a next-section notice is shown.
		// Otherwise the BGM stops and the server is asked to open the id at m_area_open_step.
		int[] ids = m_series.GetIds();
		if (ids[m_area_open_step - 1] >= QuestUtil.GetLimitArea(m_series.GetIds()))
		{
			PlayAreaBGM();
			showNotificationDialogForNextSection();
		}
		else
		{
            BgmManager.StopBGM();
			m_map_main.m_map_communication.OpenArea(ids[m_area_open_step], null);
		}
	}

	private void StartToBeContinued()
	{
		// The coming-soon animation is built in its own UI group, and m_area_open_animation points
		// at it.
		UIManager.BeginGroup("tobe_continue");
		GameObject obj = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Map/anim_coming_soon.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center, null);
		m_area_open_animation = obj.GetComponent<Animation>();
		UIManager.EndGroup();
	}

	/// <summary>
	/// An informational dialog whose close handler does nothing.
	/// </summary>
	private void showNotificationDialogForNextSection()
	{
		UIDialogData data = null;
		data = new UIDialogData(
			string.Empty,
			Localization.Get("NOTIFY_NEW_SECTION_DIALOG_TEXT"),
			DialogBase.Type.Confirm,
			Localization.Get("DIALOG_BUTTON_OK"),
			Localization.Get("DIALOG_BUTTON_OK"));

		System.Action<WindowResponse.Reply> del = delegate(WindowResponse.Reply rep)
		{
			if (rep == WindowResponse.Reply.Accept)
			{}
		};

		DialogMessage.Open(data, null, del, true);
	}

	/// <summary>
	/// The animation shows the newly opened area's title and the open step as its number. It is
	/// created in the "area_open" group that ClearStartAreaAnimation removes.
	/// </summary>
	public void StartAreaOpenAnimation()
	{
		UIManager.BeginGroup("area_open");
		GameObject obj = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Map/next_area_open.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center, null);
		m_area_open_animation = obj.GetComponent<Animation>();

		MapOpenAnimation anim = obj.GetComponent<MapOpenAnimation>();
		anim.SetAreaName(m_area[m_area_open_step - 1].GetTitle(), m_area_open_step);

		UIManager.EndGroup();
	}

	/// <summary>
	/// Needs StartAreaOpenAnimation or the coming-soon animation to have created
	/// m_area_open_animation first.
	/// </summary>
	public bool IsPlayingStartAreaAnimation()
	{
		return m_area_open_animation.IsPlaying("AreaOpen");
	}

	public void ClearStartAreaAnimation()
	{
		UIManager.ClearGroup("area_open");
	}

	/// <summary>
	/// Moves to the newly opened area at hub 0. Automatic BGM is turned off and the current BGM
	/// cleared, so area music stays off until SetAutoChangeBGM(true). The camera scrolls to the new
	/// block over 3 s.
	/// </summary>
	public void AreaMoveNextArea()
	{
		SeManager.PlayJingle("ME_04");
		m_current_bgm = string.Empty;
		SetAutoChangeBGM(false);
		m_current_area_index = m_area_open_step - 1;
		m_current_hub_index = 0;
		SaveCameraPosition();
		m_map_main.m_map_camera.SetMapBlock(m_current_area_index, 3.0f);
		m_area[m_current_area_index].SetTreasure(false);

		m_area[m_current_area_index].SetupDisableObject();
	}

	public void SetTreasure(bool b = true)
	{
		m_area[m_current_area_index].SetTreasure(b);
	}

	/// <summary>
	/// The offset is added to the hub's world position, and the camera zooms to its minimum size.
	/// </summary>
	public void LookAtHub(int area_id, int hub_id, Vector3 offset, float duration = 0.3f)
	{
		Vector3 pos = GetArea(area_id).GetHubFromID(hub_id).m_gameobject_3d.transform.position;
		pos += offset;
		m_map_main.m_map_camera.MoveHorizontal(pos, m_map_main.m_map_camera.gameObject.transform.rotation, m_map_main.m_map_camera.m_min_camera_size, duration, UITweener.Method.EaseInOut);
		m_map_main.m_map_camera.SetCamMoveDuration(0.2f);
	}

	/// <summary>
	/// The area index is clamped to the last series index and stored as an index under the
	/// MAP_LAST_AREA_ID key, together with the hub index and zoom, separately for each series.
	/// </summary>
	private void SaveCameraPosition()
	{
		if (m_current_area_index > m_series.GetIds().Length - 1)
		{
			m_current_area_index = m_series.GetIds().Length - 1;
		}
		PlayerPrefs.SetInt("MAP_LAST_AREA_ID" + m_map_series, m_current_area_index);
		PlayerPrefs.SetInt("MAP_LAST_HUB_ID" + m_map_series, m_current_hub_index);
		PlayerPrefs.SetFloat("MAP_SIZE" + m_map_series, m_map_main.m_map_camera.GetComponent<Camera>().orthographicSize);
	}


	/// <summary>
	/// The start position comes from an open-quest request or from the saved PlayerPrefs.
	/// ChangeAreaTitle uses the clamped index before the fallback to area 0 and hub 0, which
	/// applies when the chosen hub is inactive. The camera and ship snap to the hub. A requested
	/// hub opens its quest list, and the request is consumed.
	/// </summary>
	public void SetInitCameraPosition()
	{
		if (GameWork.s_map_start_data.m_is_open_quest)
		{
			m_current_area_index = GetAreaIDToIndex(GameWork.s_map_start_data.m_open_quest_area);
			if (GameWork.s_map_start_data.m_open_quest_hub != 0 && m_current_area_index < m_area.Length)
			{
				m_current_hub_index = m_area[m_current_area_index].GetHubIndexFromID(GameWork.s_map_start_data.m_open_quest_hub);
			}
			else
			{
				m_current_hub_index = 0;
			}
		}
		else
		{
			m_current_area_index = PlayerPrefs.GetInt("MAP_LAST_AREA_ID" + m_map_series, 0);
			m_current_hub_index = PlayerPrefs.GetInt("MAP_LAST_HUB_ID" + m_map_series, 0);
			m_map_main.m_map_camera.GetComponent<Camera>().orthographicSize = PlayerPrefs.GetFloat("MAP_SIZE" + m_map_series, m_map_main.m_map_camera.m_init_camera_size);
		}

		if (m_current_area_index > m_series.GetIds().Length - 1)
		{
			m_current_area_index = m_series.GetIds().Length - 1;
		}
		ChangeAreaTitle(m_current_area_index);

		if (!m_area[m_current_area_index].GetHub(m_current_hub_index).GetActive())
		{
			m_current_area_index = 0;
			m_current_hub_index = 0;
		}

		Vector3 pos = m_area[m_current_area_index].GetHub(m_current_hub_index).m_gameobject_3d.transform.position;
		SetCameraPosition(pos, false);
		m_map_ship.MoveToHub(m_area[m_current_area_index], null, m_area[m_current_area_index].GetHub(m_current_hub_index).GetID(),
							 m_map_object_root[m_current_area_index].transform, null, true, null, 5.0f);
		UpdateHubPosition(true);

		if (GameWork.s_map_start_data.m_is_open_quest)
		{
			if (GameWork.s_map_start_data.m_open_quest_hub != 0)
			{
				OnClickMapButton(GameWork.s_map_start_data.m_open_quest_area, GameWork.s_map_start_data.m_open_quest_hub);
			}
			GameWork.s_map_start_data.m_is_open_quest = false;
		}
	}

	/// <summary>
	/// Eases the camera to the current hub over 3 s while keeping the current zoom.
	/// </summary>
	public void SetNextStartCameraPosition()
	{
		Vector3 pos = m_area[m_current_area_index].GetHub(m_current_hub_index).m_gameobject_3d.transform.position;
		m_map_main.m_map_camera.MoveHorizontal(pos, m_map_main.m_map_camera.gameObject.transform.rotation, m_map_main.m_map_camera.m_camera.orthographicSize, 3.0f, UITweener.Method.EaseOut);
	}

	/// <summary>
	/// Smooth mode tweens over 0.2 s at the current zoom; otherwise the camera jumps to the
	/// position.
	/// </summary>
	public void SetCameraPosition(Vector3 pos, bool smooth = false)
	{
		if (smooth)
		{
			m_map_main.m_map_camera.MoveHorizontal(pos, m_map_main.m_map_camera.gameObject.transform.rotation, m_map_main.m_map_camera.m_camera.orthographicSize, 0.2f, UITweener.Method.EaseOut);
		}
		else
		{
			m_map_main.m_map_camera.SetPosition(pos);
		}
	}

	public void AreaMove(int area)
	{
		m_map_main.m_map_camera.SetMapBlock(area, 0.2f);
	}

	/// <summary>
	/// Also sets the current area index. In normal mode, the mode switch is enabled only when the
	/// hard series area at the same index is open, so the hard series needs at least that many ids;
	/// in hard mode it is always enabled.
	/// </summary>
	public void ChangeAreaTitle(int area_index)
	{
		m_current_area_index = area_index;
		if (!m_is_hard_mode)
		{
			MapSeries mapSeries = DataTableManager.GetData<MapSeries>(m_hard_map_series);
			bool hard_open = false;
			if (mapSeries != null)
			{
				int areaId = mapSeries.GetIds()[m_current_area_index];
				if (UserDataManager.Areas.ContainsKey(areaId) && UserDataManager.Areas[areaId])
				{
					hard_open = true;
				}
			}
			m_map_main.m_map_ui.EnableModeChange(hard_open);
		}
		else
		{
			m_map_main.m_map_ui.EnableModeChange(true);
		}
		m_map_main.m_map_ui.SetAreaTitle(m_area[area_index].GetTitle(), QuestUtil.IsAreaComplete(m_series.GetIds()[area_index]));		

        m_map_main.m_map_ui.ChangeRaidBossArea(GetCurrentAreaId());
        m_map_main.m_map_ui.ChangeRaidItemEffectBar(GetCurrentAreaId());
	}

	/// <summary>
	/// Changing scene stores an open-quest request for the area at hub 0, which
	/// SetInitCameraPosition in the new scene reads, then loads the scene for the series. An
	/// unknown series returns with the request already set. Without a scene change, the camera only
	/// scrolls to the area.
	/// </summary>
	public void OpenAreaSelectWindow()
	{
		MapAreaSelectWindow win = null;
		win = MapAreaSelectWindow.Open(m_map_series, new System.Action<MapAreaSelectWindowResponse.Reply, int, bool>((MapAreaSelectWindowResponse.Reply rep, int area_id, bool change_scene) =>
		{
			win.Close();

			if (change_scene)
			{
				GameWork.s_map_start_data.m_is_open_quest = true;
				GameWork.s_map_start_data.m_open_quest_area = area_id;
				GameWork.s_map_start_data.m_open_quest_hub = 0;
                GameWork.s_map_start_data.m_open_quest_id = 0;

				int series_id = findSeriesIdByAreaId(area_id);
				if (series_id == 0)
				{
					return;
				}

				switch (series_id)
				{
					// ノーマルMAP
					case 1:
						SceneManager.ChangeScene("map");
						break;
					// ハードMAP
					case 6:
						SceneManager.ChangeScene("hard_map");
						break;
					// 2部ノーマルMAP
					case 7:
						SceneManager.ChangeScene("second_map");
						break;
					// 2部ハードMAP
					case 8:
						SceneManager.ChangeScene("hard_second_map");
						break;
					// 3部ノーマルMAP
					case 12:
						SceneManager.ChangeScene("third_map");
						break;
					// 3部ハードMAP
					case 13:
						SceneManager.ChangeScene("hard_third_map");
						break;
					default:
						return;
				}
			}
			else
			{
				AreaMove(GetAreaIDToIndex(area_id));
			}
		}));
	}

	/// <summary>
	/// Ignored while a MapMain proc runs. Hub 1 of the pending prologue area starts the prologue. A
	/// treasure hub moves the camera and ship; expedition maps request the treasure at once, and
	/// other maps wait for the ship with touch locked. Any other hub sets the current indices even
	/// when it has no quests, but the ship, camera and saved position change only when the list
	/// opens.
	/// </summary>
	public virtual void OnClickMapButton(int area_id, int hub_id, bool force_select = false, SvQuestData quest_base = null)
	{
		if (m_map_main.IsProcExec())
		{
			return;
		}

		if (area_id == m_prologue_story && hub_id == 1)
		{
			m_map_main.SetDramaStartPrologue();
		}
		else
		{
			m_current_area_index = GetAreaIDToIndex(area_id);
			m_current_hub_index = GetArea(area_id).GetHubIndexFromID(hub_id);

			if (MapHub.IsTreasure(GetArea(area_id).GetHub(m_current_hub_index).GetHubType()))
			{
				SetCameraPosition(m_area[m_current_area_index].GetHub(m_current_hub_index).m_gameobject_3d.transform.position, true);

				MapArea prevArea = GetArea(area_id - 1);
				// The expedition map requests the treasure at once while the ship moves; other series
				// lock touch and wait for the ship to arrive.
				if(m_map_series == GameDef.MAP_SERIES_EXPEDITION)
				{
					m_map_ship.MoveToHub(
						GetArea(area_id),
						prevArea,
						hub_id,
						m_map_object_root[GetAreaIDToIndex(area_id)].transform,
						(prevArea == null) ? null : m_map_object_root[GetAreaIDToIndex(area_id - 1)].transform,
						false,
						null,
						3.0f
					);
					GetArea(area_id).GetHub(m_current_hub_index).TresureIconOpen();
					m_map_main.m_map_communication.TresureQuest(area_id, hub_id);
				}
				else
				{
					UIManager.LockTouch();
					m_map_ship.MoveToHub(
						GetArea(area_id),
						prevArea,
						hub_id,
						m_map_object_root[GetAreaIDToIndex(area_id)].transform,
						(prevArea == null) ? null : m_map_object_root[GetAreaIDToIndex(area_id - 1)].transform,
						false,
						delegate()
						{
							UIManager.UnlockTouch();
							GetArea(area_id).GetHub(m_current_hub_index).TresureIconOpen();
							m_map_main.m_map_communication.TresureQuest(area_id, hub_id);
						},
						3.0f
					);
				}

			}
			else if (GetUserQuest(area_id,hub_id, force_select, quest_base))
			{
				MapArea prevArea = GetArea(area_id - 1);
				m_map_ship.MoveToHub(
					GetArea(area_id),
					prevArea,
					hub_id,
					m_map_object_root[GetAreaIDToIndex(area_id)].transform,
					(prevArea == null) ? null : m_map_object_root[GetAreaIDToIndex(area_id - 1)].transform,
					false,
					null,
					5.0f
				);
				// The camera target is shifted by half the aspect so the hub stays visible beside
				// the quest list.
				LookAtHub(area_id, hub_id, new Vector3(m_map_main.m_map_camera.GetAspect() / 2.0f, 0, 0));
				SaveCameraPosition();
			}
		}
	}

	public void UpdateHubPosition(bool all = false)
	{
		if (m_area != null)
		{
			for (int i = 0; i < m_area.Length; i++)
			{
				m_area[i].UpdatePosition();
			}
		}
	}

	/// <summary>
	/// Returns the map to idle: MapMain proc cleared, area BGM restarted and the sequence marked
	/// ended, clearing the last quest unless asked not to.
	/// </summary>
	public void SetNomalState(bool clear_last_quest = true)
	{
		if (clear_last_quest)
		{
			QuestUtil.ClearLastQuest();
		}

		m_map_main.SetProcNull();
		PlayAreaBGM();
		is_sequence_end = true;
	}

	public virtual void InsertDialog_ExceptBackFromRTS()
	{
	}

}

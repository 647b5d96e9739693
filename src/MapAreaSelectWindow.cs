/*
 * A dialog that lists the areas of one chapter, lets the player jump to one, and pages between
 * chapters. Open creates the window from its prefab and installs the optional opened and closed
 * handlers. Set then picks the chapter row and starting chapter from the current area, loads every
 * chapter's areas, and builds the list through SetupList. SetupList rebuilds the grid cells and
 * the arrows on each chapter change, then hands the buttons to MapAreaSelectInfo. Its click
 * handler reports JumpArea, the area ID and whether the chapter changed to the callback given to
 * Open.
 */
using UnityEngine;
using System;

public class MapAreaSelectWindowResponse
{
	/// <summary>
	/// These default to no-op delegates, so OnOpend and OnClosed can invoke them without null
	/// checks.
	/// </summary>
	public System.Action eventOpend = () => { };
	public System.Action<Reply> eventClosed = (rep) => { };

	public enum Reply
	{
		Close = 0,
		JumpArea,
	};
}

//========================================================================
/*!
@brief	ウィンドウ
*/
//========================================================================
public class MapAreaSelectWindow : WindowContentBase
{
	//========================================================================
	/*!
	@brief	返信
	*/
	//========================================================================
	protected MapAreaSelectWindowResponse m_response = new MapAreaSelectWindowResponse();
	protected MapAreaSelectWindowResponse.Reply m_reply;
	public MapAreaSelectInfo map_area_info;

	private void SetupList(MapArea[] areas)
	{
		// The button array is sized to all the areas, but only unlocked areas get a cell, so
		// locked slots stay null. Keeping the index aligned with m_area is what OnClicked relies
		// on.
		map_area_info.m_button_start = new UIEventListener[areas.Length];
		map_area_info.m_area = areas;
		Transform container = m_grid.transform;
		Transform[] children = container.GetComponentsInChildren<Transform>();
		foreach (var child in children)
		{
			// GetComponentsInChildren includes the container itself, so it is skipped to keep the
			// grid alive.
			if (child == container) continue;
			UnityEngine.Object.Destroy(child.gameObject);
		}

		GameObject cell_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/area_jump_cell.prefab") as GameObject;

		GameObject AreaBg = ResourceLoader.Load("Assets/Download/Textures/Map/AreaBg.prefab") as GameObject;
		UIAtlas uiAtlas = AreaBg.GetComponent<UIAtlas>();

		for (int i = 0; i < areas.Length; i++)
		{
			// An area is listed only when user data contains it and its value is true.
			if(UserDataManager.Areas.ContainsKey(areas[i].GetId()) && UserDataManager.Areas[areas[i].GetId()] == true)
			{
				GameObject cell_object = SceneManager.Instantiate(cell_prefab) as GameObject;
				Transform cell = cell_object.transform;
				cell.parent = container;
				cell.localPosition = new Vector3(0f, 0f, 0f);
				cell.localScale = new Vector3(1f, 1f, 1f);
				MapAreaJumpCell cvalue = cell_object.GetComponent<MapAreaJumpCell>();
				cvalue.m_title.text = areas[i].GetTitle();
				cvalue.m_product_gold.SetTagText("<icon=font_gold_icon_24>" + areas[i].GetProductGold().ToString() + "/h");
				cvalue.m_product_food.SetTagText("<icon=font_food_icon_24>" + areas[i].GetProductFood().ToString() + "/h");
				cvalue.m_complete_icon.enabled = QuestUtil.IsAreaComplete(areas[i].GetId());
				cvalue.m_badge.SetActive(QuestUtil.HasNextQuest(areas[i].GetId()));
				cvalue.SetUiAtlas(uiAtlas);
				cvalue.SetBG(string.Format("area_bg_{0}", areas[i].GetId()));
				// Areas the cell's own table names (the hard areas) take the sprite it gives them.
				cvalue.SetBG(areas[i].GetId());
				cvalue.SetAreaID(areas[i].GetId());
				map_area_info.m_button_start[i] = cell_object.GetComponent<UIEventListener>();
			}
		}
		m_grid.GetComponent<UIGrid>().repositionNow = true;
		m_scroll_view.ResetPosition();

		switch (m_current_chapter)
		{
			case 0:
				m_chapter_label.text = Localization.Get("MAP_UI_CHANGE_CHAPTER_1");
				break;
			case 1:
				m_chapter_label.text = Localization.Get("MAP_UI_CHANGE_CHAPTER_2");
				break;
			case 2:
				m_chapter_label.text = Localization.Get("MAP_UI_CHANGE_CHAPTER_3");
				break;
		}

		// For a row of 3 series, chapter_max is 2. Arrows are only hidden here; the chapter click
		// handlers show the opposite arrow again.
		var chapter_max = m_chapters[m_hard ? 1 : 0].Length - 1;
		if(m_current_chapter == chapter_max)
		{
			m_chapter_right.gameObject.SetActive(false);
		}
		if(m_current_chapter == 0)
		{
			m_chapter_left.gameObject.SetActive(false);
		}
		checkNextChapterArea(chapter_max);


		map_area_info.Initialize(m_callback, this);
		
	}

	/// <summary>
	/// Hides the right arrow when no area of the next chapter appears in user data at all. Unlike
	/// SetupList, it ignores the stored value.
	/// </summary>
	void checkNextChapterArea(int max_chapter)
	{
		if(m_current_chapter < max_chapter)
		{
			MapArea[] areas = m_area[m_current_chapter + 1];
			var is_available = false;
			for(int i = 0; i < areas.Length; i++)
			{
				if(UserDataManager.Areas.ContainsKey(areas[i].GetId()))
				{
					is_available = true;
					break;
				}
			}
			if(!is_available)
			{
				m_chapter_right.gameObject.SetActive(false);
			}
		}
	}


	public abstract class MapAreaSelectWindowDetail
	{
		protected System.Action<MapAreaSelectWindowResponse.Reply,int,bool> eventReply;
		public abstract void Initialize(System.Action<MapAreaSelectWindowResponse.Reply,int,bool> callback,MapAreaSelectWindow window);
		protected abstract void OnClicked(GameObject go);
	}
	//========================================================================
	/*!
	@brief	エリア選択
	*/
	//========================================================================
	[System.Serializable]
	public class MapAreaSelectInfo : MapAreaSelectWindowDetail
	{
		//========================================================================
		/*!
		@brief	イベント
		*/
		//========================================================================
		public UIEventListener[] m_button_start;
		public MapArea[] m_area;
		private MapAreaSelectWindow m_window;

		public override void Initialize(System.Action<MapAreaSelectWindowResponse.Reply,int,bool> callback,MapAreaSelectWindow window)
		{
			this.eventReply = callback;
			this.m_window = window;


			if(m_button_start != null)
			{
				for (int i = 0; i < m_button_start.Length; i++)
				{
					if (m_button_start[i] != null)
					{
						// Only unlocked cells have a listener, so the null slots are skipped.
						m_button_start[i].onClick = OnClicked;
					}
				}
			}
		}

		protected override void OnClicked(GameObject go)
		{
			// count follows the position in m_button_start, which lines up with m_area, so null
			// slots still advance it.
			int count = 0;
			foreach (UIEventListener e in m_button_start)
			{
				if (e != null && go.GetInstanceID() == e.gameObject.GetInstanceID())
				{
					SeManager.PlaySelect();
					// The third argument is true when the player paged away from the chapter the
					// window opened on.
					eventReply(MapAreaSelectWindowResponse.Reply.JumpArea, m_area[count].GetId(),(m_window.m_current_chapter != m_window.m_org_chapter));
					break;
				}
				count++;
			}
		}
	}

	public GameObject m_grid;
	public GameObject m_chapter_select_root;
	public UILabel m_chapter_label;
	public UIEventListener m_chapter_left;
	public UIEventListener m_chapter_right;
	public UIScrollView m_scroll_view;
	private MapArea[][] m_area;
	public int m_current_chapter;
	public int m_org_chapter;
	/// <summary>
	/// Each row holds MapSeries IDs, one per chapter. Row 1 is used when m_hard is set, row 0
	/// otherwise.
	/// </summary>
	int[][] m_chapters = new int[][]{new int[]{1,7,12},new int[] {6,8,13}};

	private bool m_hard;

	private Action<MapAreaSelectWindowResponse.Reply, int, bool> m_callback;

	/// <summary>
	/// An area that no case below handles leaves both chapter fields at their current values, which
	/// are 0 by default.
	/// </summary>
	public void Set(int g_current_area, System.Action<MapAreaSelectWindowResponse.Reply, int, bool> selected)
	{
		m_callback = selected;

		m_window.TitleText = Localization.Get("MAP_UI_CHANGE_AREA");

		// Areas 6, 8 and 13 use the hard chapter row.
		if (g_current_area == 8 || g_current_area == 6 || g_current_area == 13)
		{
			m_hard = true;
		}

		switch (g_current_area)
		{
		case 6:
		case 1:
			m_current_chapter = 0;
			m_org_chapter = 0;
			// In chapter 0, the whole chapter selector is hidden when the first area of the row's
			// second series is not unlocked.
			int area = DataTableManager.GetData<MapSeries>(m_chapters[m_hard ? 1 : 0][1]).GetIds()[0];
			if(!UserDataManager.Areas.ContainsKey(area) || UserDataManager.Areas[area] == false)
			{
				m_chapter_select_root.SetActive(false);
			}
			break;
		case 7:
		case 8:
			m_current_chapter = 1;
			m_org_chapter = 1;
			break;
		case 12:
		case 13:
			m_current_chapter = 2;
			m_org_chapter = 2;
			break;
		}


		// There is one entry per chapter, and each takes every ID of its series except the last.
		// For example, a series with 5 IDs yields 4 areas.
		m_area = new MapArea[m_chapters[0].Length][];
		for (int i = 0; i < m_chapters[0].Length; i++)
		{
			MapSeries series = DataTableManager.GetData<MapSeries>(m_chapters[m_hard ? 1 : 0][i]);
			m_area[i] = new MapArea[series.GetIds().Length - 1];
			for (int k = 0; k < m_area[i].Length; k++)
			{
				m_area[i][k] = DataTableManager.GetData<MapArea>(series.GetIds()[k]);
			}
		}

		m_chapter_left.onClick = OnClickChapterLeft;
		m_chapter_right.onClick = OnClickChapterRight;

		SetupList(m_area[m_current_chapter]);
	}
	private void OnClickChapterLeft(GameObject go)
	{
		// Moving left always makes a right move possible again, so the right arrow is shown.
		// SetupList hides the left arrow on reaching chapter 0.
		if (m_current_chapter > 0)
		{
			m_chapter_right.gameObject.SetActive(true);
			m_current_chapter--;

			SetupList(m_area[m_current_chapter]);
		}
	}

	private void OnClickChapterRight(GameObject go)
	{
		int max = m_chapters[m_hard ? 1 : 0].Length - 1;
		if (m_current_chapter < max)
		{

			// The page turns only if the next series exists in the data table; otherwise nothing
			// changes.
			int id = m_chapters[m_hard ? 1 : 0][m_current_chapter + 1];
			MapSeries series = DataTableManager.GetData<MapSeries>(id);

			if (series == null)
			{
				return;
			}

			m_chapter_left.gameObject.SetActive(true);
			m_current_chapter++;

			SetupList(m_area[m_current_chapter]);
		}
	}

	//========================================================================
	/*!
	@brief	開く
	*/
	//========================================================================
	protected override void OnOpend()
	{
		base.OnOpend();

		m_response.eventOpend();
	}

	//========================================================================
	/*!
	@brief	終了
	*/
	//========================================================================
	protected override void OnClosed()
	{
		// Runs the base close first, then the closed handler with m_reply, and only then destroys
		// the window.
		base.OnClosed();

		m_response.eventClosed(m_reply);

		DestroyWindow();
	}

	//========================================================================
	/*!
	@brief	ウィンドウを開く
	*/
	//========================================================================
	public static MapAreaSelectWindow Open(int g_current_area, System.Action<MapAreaSelectWindowResponse.Reply, int,bool> selected, System.Action opend = null, System.Action<MapAreaSelectWindowResponse.Reply> closed = null)
	{
		// Handlers are replaced only when supplied. Set runs before Open, so the list and arrows
		// are ready when the window opens.
		var window = Create<MapAreaSelectWindow>("Assets/Resources/Prefabs/Interfaces/Map/area_select_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.BottomLeft, null);


		if (opend != null)
		{
			window.m_response.eventOpend = opend;
		}

		if (closed != null)
		{
			window.m_response.eventClosed = closed;
		}

		window.Set(g_current_area, selected);
		window.Open();

		return window;

	}
}

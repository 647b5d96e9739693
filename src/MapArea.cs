//****************************************************************************************
// マップエリアコントローラ.
//****************************************************************************************
using UnityEngine;

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

//========================================================================================
/*!
** マップエリア定義
*/
//========================================================================================
public class MapArea : IdRecord
{
	//========================================================================================
	//========================================================================================
	public MapArea() : base(null)
	{
	}

	/// <summary>
	/// Builds an area from table data. hubs_ and courses_ must not be null, because their lengths
	/// are cached at once. The four disable-object names fill the fixed four-slot name array in
	/// order.
	/// </summary>
	public MapArea(int id_,
				   int title_id_,
				   string model_name_,
				   float width_,
				   MapHub[] hubs_,
				   MapCourse[] courses_,
				   string prologue_,
				   string epilogue_,
				   string bgm_,
				   string disable_object1,
				   string disable_object2,
				   string disable_object3,
				   string disable_object4,
				   string banner_,
				   int hero_id) : base(new IdKey(id_))
	{
		m_id = id_;
		m_title_id = title_id_;
		m_model_name = model_name_;
		m_width = width_;
		m_hubs = hubs_;
		// m_hub_num and m_course_num are the counts that TextWrite writes, so they must stay equal
		// to the array lengths.
		m_hub_num = m_hubs.Length;
		m_courses = courses_;
		m_course_num = m_courses.Length;
		m_prologue = prologue_;
		m_epilogue = epilogue_;
		m_bgm = bgm_;
		// Slots 0 to 3 here are what EnableDisabledMapObject addresses as ids 1 to 4.
		m_disable_object_name[0] = disable_object1;
		m_disable_object_name[1] = disable_object2;
		m_disable_object_name[2] = disable_object3;
		m_disable_object_name[3] = disable_object4;
		m_banner = banner_;
		m_hero_id = hero_id;
		// Every area starts closed; only Open can set this flag.
		m_is_open = false;
	}

	/// <summary>
	/// Resets the runtime state to closed and uncalculated, and clears every hub and course. The
	/// table-loaded fields are kept. After this, the next GetProductGold or GetProductFood
	/// recomputes the totals from quest data.
	/// </summary>
	public void Clear()
	{
		m_product_gold = 0;
		m_product_food = 0;
		m_is_open = false;
		m_is_product_calcurated = false;
		foreach  (var hub in m_hubs)
		{
			hub.Clear();
		}
		foreach (var course in m_courses)
		{
			course.Clear();
		}
	}

	//========================================================================================
	/*!
	** テキスト形式書き出し
	*/
	//========================================================================================
	public override void TextWrite(TextWriter tw)
	{
		// The order of fields here is the record format. TextRead reads the same fields in the
		// same order, so any change must be made in both methods.
		base.TextWrite(tw);

		tw.WriteInt32(m_id);
		tw.WriteInt32(m_title_id);
		tw.WriteString(m_model_name);
		tw.WriteFloat(m_width);

		// Each list is written as a count followed by that many records. TextRead uses the count
		// to know how many objects to create.
		tw.WriteInt32(m_hub_num);
		for (int i = 0; i < m_hub_num; ++i)
		{
			m_hubs[i].TextWrite(tw);
		}

		tw.WriteInt32(m_course_num);
		for (int i = 0; i < m_course_num; ++i)
		{
			m_courses[i].TextWrite(tw);
		}

		tw.WriteString(m_prologue);
		tw.WriteString(m_epilogue);
		tw.WriteString(m_bgm);
		tw.WriteString(m_disable_object_name[0]);
		tw.WriteString(m_disable_object_name[1]);
		tw.WriteString(m_disable_object_name[2]);
		tw.WriteString(m_disable_object_name[3]);
		tw.WriteString(m_banner);
		tw.WriteInt32(m_hero_id);
	}

	//========================================================================================
	/*!
	** テキスト形式読み込み
	*/
	//========================================================================================
	public override void TextRead(TextReader tr)
	{
		// The base data comes first, then every field in exactly the order that TextWrite emits
		// them.
		base.TextRead(tr);

		m_id = tr.ReadInt32();
		m_title_id = tr.ReadInt32();
		m_model_name = tr.ReadString();
		m_width = tr.ReadFloat();

		m_hub_num = tr.ReadInt32();
		// The arrays are rebuilt with new objects on every read, so earlier hubs and courses are
		// replaced rather than updated.
		m_hubs = new MapHub[m_hub_num];
		for (int i = 0; i < m_hub_num; ++i)
		{
			m_hubs[i] = new MapHub();
			m_hubs[i].TextRead(tr);
		}

		m_course_num = tr.ReadInt32();
		m_courses = new MapCourse[m_course_num];
		for (int i = 0; i < m_course_num; ++i)
		{
			m_courses[i] = new MapCourse();
			m_courses[i].TextRead(tr);
		}

		m_prologue = tr.ReadString();
		m_epilogue = tr.ReadString();
		m_bgm = tr.ReadString();
		// The names go into the existing four-slot array, which keeps its size whatever was read.
		m_disable_object_name[0] = tr.ReadString();
		m_disable_object_name[1] = tr.ReadString();
		m_disable_object_name[2] = tr.ReadString();
		m_disable_object_name[3] = tr.ReadString();
		m_banner = tr.ReadString();
		m_hero_id = tr.ReadInt32();
	}


	public bool IsOpen()
	{
		return m_is_open;
	}

	/// <summary>
	/// An area with a null or empty model name stays closed. CalcProductResources, SetBadge,
	/// SetBalloon and SetupDisableObject then return without doing anything.
	/// </summary>
	public void Open()
	{
		if (!string.IsNullOrEmpty(m_model_name))
		{
			m_is_open = true;
		}
	}

	public float GetWidth() { return m_width; }
	public string GetTitle() { return DataTableManager.GetText(m_title_id); }
	public string GetBGM() { return m_bgm; }
	/// <summary>
	/// An index past the end falls back to the first hub. For example, with 3 hubs, GetHub(5)
	/// returns hub 0.
	/// </summary>
	public MapHub GetHub(int index) 
	{
		if (index >= m_hubs.Length) return m_hubs[0];
		return m_hubs[index];
	}

	public IEnumerable<MapHub> GetMapHubIterator()
	{
		return m_hubs;
	}

	public MapHub[] GetMapHubs()
	{
		return m_hubs;
	}

	/// <summary>
	/// Searches the hubs by ID in order. An unknown ID yields index 0, so GetHubFromID returns the
	/// first hub rather than null.
	/// </summary>
	public int GetHubIndexFromID(int id)
	{
		for (int i = 0; i < m_hubs.Length; i++)
		{
			if (m_hubs[i].GetID() == id) return i;
		}
		return 0;
	}

	public MapHub GetHubFromID(int id)
	{
		int index = GetHubIndexFromID(id);
		return m_hubs[index];
	}

	public int GetHubsCount() { return m_hubs.Length; }
	public MapCourse GetCourse(int index) { return m_courses[index]; }
	public MapCourse[] GetCourses() { return m_courses; }
	/// <summary>
	/// Returns the first course, in array order, that ends at end, is not active yet, and has an
	/// active start hub. Returns null when no course matches. course.m_start is used directly as an
	/// index into m_hubs.
	/// </summary>
	public MapCourse GetCourseFromStartEnd(int end) 
	{
		foreach (var course in m_courses)
		{
			if (course.m_end != end) continue;
			if (course.GetActive()) continue;
			if (m_hubs[course.m_start].GetActive())
			{
				return course;
			}
		}
		return null;
	}

	/// <summary>
	/// Same search as above on the end value only, ignoring active flags; the first match in course
	/// order wins.
	/// </summary>
	public MapCourse GetCourseFromEndForce(int end)
	{
		foreach (var course in m_courses)
		{
			if (course.m_end != end) continue;
			return course;
		}
		return null;
	}

	public int GetCoursesCount() { return m_courses.Length; }
	public int GetId() { return m_id; }
	public string GetPrologue() { return m_prologue; }
	public string GetEpilogue() { return m_epilogue; }
	public string GetBanner() { return m_banner; }

	/// <summary>
	/// Sums gold and food over the active hubs only. For example, active hubs producing 10 and 5
	/// gold give 15. On a closed area it returns early and leaves the previous totals and the
	/// calculated flag untouched.
	/// </summary>
	public void CalcProductResources()
	{
		if (!m_is_open) return;

		m_product_food = m_product_gold = 0;
		foreach (var hub in m_hubs)
		{
			if(hub.GetActive())
			{
				m_product_gold += hub.GetProductGold();
				m_product_food += hub.GetProductFood();
			}
		}
		m_is_product_calcurated = true;
	}

	/// <summary>
	/// Rebuilds the totals from this area's cleared user quests. Each distinct nonzero
	/// cultivate_id1 adds the production of the hub with that ID once. For example, two cleared
	/// quests that both name cultivate 3 add hub 3's food and gold only once.
	/// </summary>
	private void CalcProductResourcesByQuestData()
	{
		m_product_food = m_product_gold = 0;
		// Used as a set of cultivate IDs that have already been counted.
		var cultivate_done = new Dictionary<int, bool>();
		var quests = QuestUtil.GetUserQuestsByAreaAndHub(m_id, 0, false);
		foreach (var quest in quests)
		{
			if (quest.is_cleared != 1) continue;
			var qd = QuestUtil.GetBaseQuestByID(quest.quest_id);
			var cultivate = qd.cultivate_id1;
			if (cultivate != 0 && !cultivate_done.ContainsKey(cultivate))
			{
				cultivate_done[cultivate] = true;
				var hub = BaseDataManager.GetMapHubData(m_id, cultivate);
				m_product_food += hub.product_food;
				m_product_gold += hub.product_gold;
			}
		}
		m_is_product_calcurated = true;
	}

	/// <summary>
	/// Unlike SetBadge, this clears every hub's badge whether the area is open or not.
	/// </summary>
	public void BadgeClear()
	{
		foreach (var hub in m_hubs)
		{
			hub.ClearBadge();
		}
	}

	public void SetBadge()
	{
		if (!m_is_open) return;

		foreach (var hub in m_hubs)
		{
			if (hub.GetActive())
			{
				hub.SetBadge();
			}
		}
	}

	// Badge も balloon も、表示して良いタイミングでないと表示しない。
	// Badge は次のクエストがあれば表示する。
	// Balloon は報酬がまだ受けとられていないものがあるなら表示する。
	// Badge も balloon も、一つ一つのクエスト毎に必要かどうか判断する。
	//
	public void SetBalloon(bool area_done)
	{
		if (!m_is_open) return;

		// Each hub is scanned on its own. The icons, icon_sprite and view_string left after the
		// scan are passed to hub.SetBalloon.
		foreach (var hub in m_hubs)
		{
			var quests = QuestUtil.GetBaseQuestsByAreaAndHub(this.m_id, hub.GetID());

			SvItemData[] icons = null;
			string icon_sprite = string.Empty;
			string view_string = string.Empty;
			// A later quest replaces icons only when icons[0].category has lower precedence. Once
			// a hero, ship/landmark or gem icon is chosen, this flag stops clear bonuses from
			// taking the slot.
			var clear_bonus_check = true;

			// Gathers ship and landmark rewards across all quests of the hub. The check at the top
			// of the loop ends the scan when the count is exactly two.
			List<SvItemData> remaining_icons = new List<SvItemData>();

			foreach (var quest in quests)
			{
				if (remaining_icons.Count == 2) break;

				var clear_bonuses = BaseDataManager.GetQuestClearBonus(quest.id);
				var user_quest = QuestUtil.GetUserQuestByID(quest.id);
				// An uncleared character quest shows its hero and ends the scan for this hub, so
				// later quests cannot replace it.
				if (user_quest != null && quest.type == GameDef.QUEST_CHARACTER && user_quest.is_cleared == 0)
				{
					// Compares the quest's personal data with every hero in the base list. If none
					// matches, icons keep their earlier value, but the scan still ends at the
					// break below.
					var hpd = BaseDataManager.GetHeroPersonalDataFromQuestID(quest.id);
					foreach (var hero in BaseDataManager.GetBaseData().heroList.Values)
					{
						if (hero.personal_id == hpd.m_personal_data.id)
						{
							icons = new SvItemData[1];
							icons[0] = new SvItemData();
							icons[0].category = ItemDef.HERO;
							icons[0].id = hero.id;
							clear_bonus_check = false;
							view_string = null;
							icon_sprite = null;
							break;
						}
					}
					break;
				}

				// For an uncleared quest with a ship or landmark reward, the continue below skips
				// the gem and clear-bonus checks for that quest, even when nothing was added.
				if (((quest.win_ship_list != null) && (quest.win_ship_list.Length > 0)) || (quest.win_landmark != 0))
				{
					if ((user_quest == null) ||
						(user_quest.is_cleared == 0))
					{
						if ((icons == null) ||
							(icons[0].category != ItemDef.HERO))
						{
							if (quest.win_ship_list != null)
							{
								for (int i = 0; i < quest.win_ship_list.Length; ++i)
								{
									SvItemData item = new SvItemData();
									item.category = ItemDef.SHIP;
									item.id = quest.win_ship_list[i];
									remaining_icons.Add(item);
								}
							}

							// Special quests do not show their landmark as a reward.
							if ((quest.win_landmark != 0) && (quest.type != GameDef.QUEST_SPECIAL))
							{
								SvItemData item = new SvItemData();
								item.category = ItemDef.LANDMARK;
								item.id = quest.win_landmark;
								remaining_icons.Add(item);
							}
							//アイコンセット
							if (remaining_icons.Count > 0)
							{
								// The icons become every ship and landmark gathered so far for
								// this hub, not only this quest's rewards.
								icons = remaining_icons.ToArray();
								clear_bonus_check = false;
								view_string = null;
							}
						}
						continue;
					}
				}

				// On treasure hubs, an uncleared gem reward takes the slot unless a hero, ship or
				// landmark icon is already chosen.
				if (MapHub.IsTreasure(hub.GetHubType()) && quest.win_gem != 0)
				{
					if ((user_quest == null) || (user_quest.is_cleared == 0))
					{
						if ((icons == null) ||
							((icons[0].category != ItemDef.HERO) &&
							 (icons[0].category != ItemDef.SHIP) &&
							 (icons[0].category != ItemDef.LANDMARK)))
						{
							icons = new SvItemData[1];
							icons[0] = new SvItemData();
							icons[0].category = ItemDef.CP;
							icons[0].id = quest.win_gem;
							clear_bonus_check = false;
							view_string = null;
						}
						continue;
					}
				}

				if (clear_bonus_check && clear_bonuses != null)
				{
					var bonus_items = new List<SvItemData>();
					var user_quest_clear_bonus = UserDataManager.GetQuestClearBonus(quest.id);
					// remain_num is the maximum minus the amount already received for that
					// bonus_id. For example, with a maximum of 3, having received 3 gives 0 and
					// the bonus is skipped, while having received 1 gives 2 and it is shown. Each
					// quest contributes at most two items.
					if (user_quest_clear_bonus != null)
					{
						foreach (var clear_bonus in clear_bonuses)
						{
							if (clear_bonus.show_map == 0) continue;
							var remain_num = clear_bonus.bonus_max_num - user_quest_clear_bonus[clear_bonus.bonus_id].get_num;
							if (0 < remain_num)
							{
								bonus_items.Add(clear_bonus.item);

								if (bonus_items.Count == 2) break;
							}
						}
					}
					else
					{
						// With no user clear-bonus record, every bonus marked for the map counts
						// as not yet received.
						foreach (var clear_bonus in clear_bonuses)
						{
							if (clear_bonus.show_map == 0) continue;
							bonus_items.Add(clear_bonus.item);

							if (bonus_items.Count == 2) break;
						}
					}

					// This replaces any earlier icons outright, so the last quest in the scan with
					// remaining bonuses wins.
					if (0 < bonus_items.Count)
					{
						icon_sprite = "map_symbol_icon_item_01";
						view_string = Localization.Get("MAP_SYMBOL_CLEAR_BONUS");
						icons = bonus_items.ToArray();
					}
				}
				else if (quest.win_sp_item_kind == ItemDef.HERO_WANTED_POSTER && clear_bonuses == null)
				{
					var item_num = UserDataManager.GetItemData(quest.win_sp_item_kind, quest.win_sp_item_id);
					var hero = CharaHero.GetSvHeroData(quest.win_sp_item_id);
					var hpd = BaseDataManager.GetHeroPersonalData(hero.personal_id);
					// is_event_hero is true when the player holds at least the hero's
					// wanted_poster count of posters and the hero is a story character. In that
					// case no poster icon is shown.
					var is_event_hero = item_num != null && item_num.total_num >= hero.wanted_poster && hpd.m_personal_data.is_story_chara == (int)IS_STORY_CHARA.YES;
					if (!is_event_hero && area_done)
					{
						if ((icons == null) || ((icons[0].category != ItemDef.HERO) && (icons[0].category != ItemDef.SHIP) && (icons[0].category != ItemDef.CP) && (icons[0].category != ItemDef.LANDMARK)))
						{
							icons = new SvItemData[1];
							icons[0] = new SvItemData();
							icons[0].category = ItemDef.HERO_WANTED_POSTER;
							icons[0].id = quest.win_sp_item_id;
							view_string = null;
						}
					}
				}
				else if (quest.win_sp_item_kind == ItemDef.SHIP_DESIGN_DRAWING && clear_bonuses == null && area_done && icons == null)
				{
					// The design drawing appears only when area_done is true and no other icon has
					// been chosen for this hub.
					icons = new SvItemData[1];
					icons[0] = new SvItemData();
					icons[0].category = ItemDef.SHIP_DESIGN_DRAWING;
					icons[0].id = quest.win_sp_item_id;
					view_string = null;
				}
			}

			hub.SetBalloon(icons, icon_sprite, view_string);
		}


	}

	/// <summary>
	/// Passes the same flag to every hub, whether the area is open or not.
	/// </summary>
	public void SetTreasure(bool b)
	{
		foreach (var hub in m_hubs)
		{
			hub.SetTreasure(b);
		}
	}

	//****************************************************************************************
	/*!
	** 開墾生産
	*/
	//****************************************************************************************
	public int GetProductGold()
	{
		// Computes the totals lazily. If CalcProductResources has not run since the last Clear,
		// the first call falls back to the quest-data calculation.
		if (!m_is_product_calcurated)
		{
			CalcProductResourcesByQuestData();
		}
		return m_product_gold;
	}

	public int GetProductFood()
	{
		if (!m_is_product_calcurated)
		{
			CalcProductResourcesByQuestData();
		}
		return m_product_food;
	}

	public int GetHeroId() { return m_hero_id; }

	//****************************************************************************************
	/*!
	** モデルディレクタブル系
	*/
	//****************************************************************************************
	private const int BALOON_MAX = 2;
	/// <summary>
	/// A hub with this ID gets no symbol in LoadObjects, and the course ending at it becomes the
	/// terminate course.
	/// </summary>
	public const int TERMINATE_HUB_ID = 65535;
	private int m_id;
	private int m_title_id;
	private string m_model_name;
	private float m_width;
	private int m_hub_num;
	private MapHub[] m_hubs;
	private int m_course_num;
	private MapCourse[] m_courses;
	/// <summary>
	/// Stays null until LoadObjects runs, and also when no course ends at the terminate hub.
	/// </summary>
	private MapCourse m_terminate_course;
	private string m_prologue;
	private string m_epilogue;
	private string m_bgm;
	private string m_banner;
	private GameObject m_map_object;
	private int m_hero_id;
	/// <summary>
	/// This array and m_disable_object are parallel: SetupDisableObject resolves name i into object
	/// i.
	/// </summary>
	private string[] m_disable_object_name = new string[4];
	private GameObject[] m_disable_object = new GameObject[4];
	/// <summary>
	/// Set by either calculation method and cleared only by Clear.
	/// </summary>
	private bool m_is_product_calcurated;
	private int m_product_gold;
	private int m_product_food;
	private bool m_is_open;
	/// <summary>
	/// id is 1-based, so 1 to 4 map to slots 0 to 3. Out-of-range ids, and slots that
	/// SetupDisableObject did not fill, return without calling the callback. Otherwise the object
	/// is reactivated and the callback runs through its MapObjectEffectBase if it has one, or
	/// directly if not.
	/// </summary>
	public void EnableDisabledMapObject(int id, bool instant, System.Action callback = null)
	{
		if (id < 1 || (m_disable_object.Length < id))
		{
			return;
		}

		if (m_disable_object[id - 1] != null)
		{
			GameObject o = m_disable_object[id - 1];
			o.SetActive(true);
			MapObjectEffectBase meffect = o.GetComponent<MapObjectEffectBase>();
			if (meffect != null)
			{
				meffect.EnableObject(instant, callback);
			}
			else if (callback != null)
			{
				callback();
			}
		}
	}

	//****************************************************************************************
	/*!
	** モデルデータ読み込み
	*/
	//****************************************************************************************
	public UIWidget LoadBG(Transform parent, float xpos)
	{
		// The instance is kept in m_map_object, which SetupDisableObject searches, so LoadBG must
		// run before it.
		GameObject prefab = ResourceLoader.Load("Assets/Download/Prefabs/Models/Map/" + m_model_name + ".prefab") as GameObject;
		GameObject go = SceneManager.Instantiate(prefab) as GameObject;
		m_map_object = go;
		Transform object_transform = go.transform;

		parent.localPosition = new Vector3(xpos, 0.0f, 0.0f);

		object_transform.parent = parent;
		// マップを奥に移動
		object_transform.localPosition = new Vector3(-1136.0f, 0f, 0f);
		// マップを180°反転（画面平行なので無意味）
		object_transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
		// マップを１倍に拡大（画面平行なので無意味）
		object_transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		// Uses the UIWidget on a direct child named "widget" when that child exists; otherwise it
		// takes the first UIWidget found among the children.
		var widget = go.transform.Find("widget");
		if (widget != null)
		{
			return widget.gameObject.GetComponent<UIWidget>();
		}
		return go.GetComponentInChildren<UIWidget>();
	}

	/// <summary>
	/// Needs an open area and a map already loaded by LoadBG. Slots that already hold an object are
	/// skipped, so a repeated call does not hide again an object that EnableDisabledMapObject has
	/// shown. Unity's bool check also treats a destroyed object as missing.
	/// </summary>
	public void SetupDisableObject()
	{
		if (!m_is_open) return;

		for (int i = 0; i < m_disable_object_name.Length; i++)
		{
			if (m_disable_object[i]) continue;
			if (!string.IsNullOrEmpty(m_disable_object_name[i]))
			{
				Transform o = m_map_object.transform.Find(m_disable_object_name[i]);
				if (o != null)
				{
					m_disable_object[i] = o.gameObject;
					m_disable_object[i].SetActive(false);
				}
			}
		}
	}

	//****************************************************************************************
	/*!
	** オブジェクト読み込み
	*/
	//****************************************************************************************
	public void LoadObjects(Transform parent, MapHub.OnClickDelegate on_click)
	{
		// The two default symbol prefabs are loaded once. The boss and treasure variants are
		// loaded the first time a hub needs them and then reused for later hubs.
		UnityEngine.Object prefab_hub = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/map_symbol_icon_3d.prefab");
		UnityEngine.Object prefab_hub_2d = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/map_symbol_icon_2d.prefab");
		UnityEngine.Object prefab_hub_boss = null;
		UnityEngine.Object prefab_hub_2d_treasure = null;
		UnityEngine.Object prefab_hub_2d_treasure_gold = null;
		UnityEngine.Object prefab_hub_2d_treasure_gold_large = null;

		for (int i = 0; i < m_hubs.Length; i++)
		{
			// ターミネートHubはロードしない
			if (m_hubs[i].GetID() == TERMINATE_HUB_ID) continue;

			UnityEngine.Object prefab_hub2 = prefab_hub_2d;
			UnityEngine.Object prefab_hub3 = prefab_hub;
			SvMapHubData hub_data = BaseDataManager.GetMapHubData(m_id, m_hubs[i].GetID());
			// A hub without base hub data gets neither a symbol nor a click handler.
			if (hub_data == null) continue;


			var quest = QuestUtil.GetBaseQuestsByAreaAndHub(hub_data.area_id, hub_data.hub_id);
			// A single boss quest in the hub is enough to switch its 3D symbol to the boss prefab.
			for (int j = 0; j < quest.Count; ++j)
			{
				if (quest[j].is_boss == 1)
				{
					if (prefab_hub_boss == null)
					{
						prefab_hub_boss = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/map_symbol_icon_3d_boss.prefab");
					}
					prefab_hub3 = prefab_hub_boss;
					break;
				}
			}

			// The treasure hub types replace the 2D prefab; every other type keeps the default
			// one.
			switch ((MAP_HUB_TYPE)hub_data.type)
			{
			case MAP_HUB_TYPE.TREASURE:
				if (prefab_hub_2d_treasure == null)
				{
					prefab_hub_2d_treasure = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/map_treasure_icon_2d.prefab");
				}
				prefab_hub2 = prefab_hub_2d_treasure;
				break;
			case MAP_HUB_TYPE.TREASURE_GOLD:
				if (prefab_hub_2d_treasure_gold == null)
				{
					prefab_hub_2d_treasure_gold = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/map_treasure_gold_icon_2d.prefab");
				}
				prefab_hub2 = prefab_hub_2d_treasure_gold;
				break;
			case MAP_HUB_TYPE.TREASURE_GOLD_LARGE:
				if (prefab_hub_2d_treasure_gold_large == null)
				{
					prefab_hub_2d_treasure_gold_large = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/map_treasure_gold_large_icon_2d.prefab");
				}
				prefab_hub2 = prefab_hub_2d_treasure_gold_large;
				break;
			default:
				break;
			}
			m_hubs[i].Load(prefab_hub3, prefab_hub2, parent, m_id);
			m_hubs[i].SetOnClickDelegate(on_click);
		}

		UnityEngine.GameObject cource_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/map_ship_line_bezier") as UnityEngine.GameObject;
		foreach (MapCourse course in m_courses)
		{
			// GetEndIndex is used as an index into m_hubs. If several courses end at the terminate
			// hub, the last one in the array is kept.
			if (m_hubs[course.GetEndIndex()].GetID() == TERMINATE_HUB_ID)
			{
				m_terminate_course = course;
			}
			course.Load(cource_prefab, parent);
		}
	}

	public void UpdatePosition()
	{
		foreach (var hub in m_hubs)
		{
			hub.UpdatePosition();
		}
	}

	public MapCourse GetTerminateCourse()
	{
		return m_terminate_course;
	}
}

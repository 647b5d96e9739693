/*
 * Shows a character ranking dialog with three tabs, each of which fetches ranking data from the
 * server. The top two entries go into two large icons, and up to eight more go into list cells.
 * Setup wires each tab button to SetLeague and turns on the first tab. For PVP and GA, SetLeague
 * rebuilds a league selector whose chosen index is mapped through m_league_ids to a league id; for
 * GVG it requests data directly. A successful response flows through SetContent into the
 * animation, the term text and SetChara. The CharaIcon pair is not a component, so the window
 * forwards Awake, Update and OnDestroy to it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CharacterRankingWindow : WindowContentBase
{
	/// <summary>
	/// SetTab casts each loop index to this enum and uses it to index m_tab_list, so the inspector
	/// list must hold one button per value, in this order.
	/// </summary>
	public enum TabType
	{
		PVP = 0,
		GA,
		GVG,
	}

	/// <summary>
	/// Wraps one tab's toggle and caption; SetButton hooks the toggle's change event and reports
	/// the tab's type to the window's callback.
	/// </summary>
	[Serializable]
	public class TabButton
	{
		public UIToggle m_toggle;
		public UILabel m_label;

		private TabType m_type;
		private Action<TabType> m_callback;

		public void SetButton(TabType type, Action<TabType> callback)
		{
			m_type = type;
			m_callback = callback;
			EventDelegate.Add(m_toggle.onChange, OnChange);
			SetTitle(type);
		}

		private void SetTitle(TabType type)
		{
			switch (type)
			{
				case TabType.PVP:
					m_label.text = Localization.Get("CHARA_RANKING_WINDOW_PVP");
					break;
				case TabType.GA:
					m_label.text = Localization.Get("CHARA_RANKING_WINDOW_GA");
					break;
				case TabType.GVG:
					m_label.text = Localization.Get("CHARA_RANKING_WINDOW_GVG");
					break;
			}
		}

		private void OnChange()
		{
			// Only the toggle that turns on reports its tab, so switching tabs sends one request,
			// not a second one for the tab turning off.
			if (m_toggle.value)
			{
				SeManager.PlaySelect();
				m_callback.Invoke(m_type);
			}
		}
	}

	[SerializeField] TabButton[] m_tab_list;
	[SerializeField] GameObject		m_league_button_root;
	[SerializeField] CharacterRankingWindowLeagueSelectButton m_league_select_button;
	[SerializeField] UILabel	m_ranking_term_title;
	[SerializeField] UILabel	m_ranking_term_text;
	[SerializeField] UITexture	m_banner;
	[SerializeField] UIEventListener	m_banner_button;
	[SerializeField] CharaIcon m_top_chara;
	[SerializeField] CharaIcon m_second_chara;
	[SerializeField] UIGrid		m_grid;
	[SerializeField] GameObject m_prefab;
	[SerializeField] Animation	m_animation;
	[SerializeField] UILabel	m_attention_text;
	[SerializeField] UIHintButton	m_hint_button;

	/// <summary>
	/// Shared by every ranking request the window sends.
	/// </summary>
	private ConnectBase m_connector = new ConnectBase();
	/// <summary>
	/// Created on the first SetChara and reused for later tabs and leagues; cells whose rank is
	/// missing are hidden rather than destroyed.
	/// </summary>
	private CharacterRankingWindowCell[]	m_cells;
	/// <summary>
	/// League ids for the current tab, in the order the selector lists them; the selector reports
	/// an index that is looked up here.
	/// </summary>
	private List<int>	m_league_ids;

	protected override void Awake()
	{
		base.Awake();
		// CharaIcon is a plain serializable class, so it gets its Awake only from here; it must
		// run before Setup, because it records the single-star width and hides the slot.
		m_top_chara.Awake();
		m_second_chara.Awake();

		// 固定文で良さそう
		m_ranking_term_title.text = Localization.Get("CHARA_RANKING_WINDOW_TERM_TITLE");
		// Stays blank until the first ranking response fills in the term.
		m_ranking_term_text.text = string.Empty;
		m_attention_text.text = string.Empty;
	}

	void Update()
	{
		base.Update();
		// Forwarding Update lets each icon retry its character texture every frame until it
		// appears.
		m_top_chara.Update();
		m_second_chara.Update();
	}

	void OnDestroy()
	{
		// Lets each icon unload the asset bundle it last loaded.
		m_top_chara.OnDestroy();
		m_second_chara.OnDestroy();
	}

	/// <summary>
	/// Builds the window from its prefab as a centred dialog and runs Setup before Open, so the
	/// first ranking request has already started when the window shows.
	/// </summary>
	public static CharacterRankingWindow CreateAndOpen()
	{
		CharacterRankingWindow window = Create<CharacterRankingWindow>("Assets/Resources/Prefabs/Interfaces/Sim/ranking_chara_window.prefab",
			PANEL_TYPE.UI_DIALOG,
			UIAnchor.Side.Center);
		window.Setup();
		window.Open();
		return window;
	}

	public void Setup()
	{
		SetTitle(Localization.Get("CHARA_RANKING_WINDOW_TITLE"));
		// Turning on the first tab fires its OnChange, which starts the first ranking request.
		SetTab(TabType.PVP);

		SetBanner();
		m_attention_text.text = Localization.Get("CHARA_RANKING_WINDOW_ATTENTION_TEXT");
		m_hint_button.SetPlaceID(HintPlacementDef.CHARACTER_RANKING);
	}

	// バナー
	private void SetBanner()
	{
		// Picks the first banner whose time window contains now; a zero start or end time leaves
		// that side open. A banner with start 0 and an end time in the past is skipped.
		SvRotationBanner[] list = BaseDataManager.GetRotationBanner(3).ToArray();
		if (list != null && list.Length > 0)
		{
			foreach (SvRotationBanner item in list)
			{
				if (item.start_time != 0 &&
					TimeUtil.Now < TimeUtil.GetDateTime(item.start_time))
				{
					continue;
				}
				if (item.end_time != 0 &&
					TimeUtil.GetDateTime(item.end_time) < TimeUtil.Now)
				{
					continue;
				}
				StartCoroutine(_SetBanner(item));
				// Only one banner is downloaded.
				break;
			}
		}
		// The click handler is set even when no banner matched.
		m_banner_button.onClick = delegate (GameObject go) 
		{
			SimMain.ChangeSceneFromSim(SceneUtil.GetSceneChangeParam(Scene.gacha));
		};
	}

	/// <summary>
	/// Polls once per frame until the download finishes; on an error the texture stays null, and
	/// the banner keeps whatever texture it already had.
	/// </summary>
	private IEnumerator _SetBanner(SvRotationBanner banner)
	{
		WWW w = new WWW(NetworkContext.bannerAssetURL + banner.banner_file_name + ".png");
		Texture2D tex = null;
		while (!w.isDone)
		{
			yield return null;
		}
		if (w.error == null)
		{
			tex = w.textureNonReadable;
			w.Dispose();
		}
		if (tex != null)
		{
			m_banner.mainTexture = tex;
		}
	}

	private void SetTab(TabType default_type)
	{
		for (int i = 0; i < Enum.GetValues(typeof(TabType)).Length; ++i)
		{
			// Every tab reports to SetLeague.
			m_tab_list[i].SetButton((TabType)i, SetLeague);
		}
		m_tab_list[0].m_toggle.value = true;
	}

	/// <summary>
	/// リーグ操作用UIセットアップ
	/// </summary>
	private void SetLeague(TabType type)
	{
		switch (type)
		{
			case TabType.PVP:
			case TabType.GA:
				SetLeagueIds(type);
				m_league_button_root.SetActive(true);
				m_league_select_button.Clear();
				m_league_select_button.CreateSortList((int i) =>
				{
					// The lambda captures the tab type, so a league choice always requests the tab
					// that built the selector.
					GetRankingData(type, m_league_ids[i]);
				}, GetLeagueTitleList(), 0);
				break;
			case TabType.GVG:
				m_league_button_root.SetActive(false);
				GetRankingData(type);
				break;
		}
	}

	/// <summary>
	/// Reuses one list; if LeagueUtil gives null, the list ends empty and so does the selector.
	/// </summary>
	private void SetLeagueIds(TabType type)
	{
		int[] league_ids = null;
		switch (type)
		{
			case TabType.PVP:
				league_ids = LeagueUtil.GetLeaguIds(League.Type.PvP);
				break;
			case TabType.GA:
				league_ids = LeagueUtil.GetLeaguIds(League.Type.GA);
				break;
		}
		if (m_league_ids == null)
		{
			m_league_ids = new List<int>();
		}
		m_league_ids.Clear();
		if (league_ids != null)
		{
			m_league_ids.AddRange(league_ids);
		}
	}

	/// <summary>
	/// Titles are built in the same order as m_league_ids, so selector index i names league
	/// m_league_ids[i].
	/// </summary>
	private string[] GetLeagueTitleList()
	{
		List<string> strs = new List<string>();
		if (m_league_ids != null)
		{
			foreach (int id in m_league_ids)
			{
				strs.Add(LeagueUtil.GetLeagueName(id));
			}
		}
		return strs.ToArray();
	}

	/// <summary>
	/// ランキングデータ取得
	/// </summary>
	private void GetRankingData(TabType type, int league_id = 0)
	{
		int ranking_type = 1;
		switch (type)
		{
			case TabType.PVP:
				ranking_type = 1;
				break;
			case TabType.GA:
				ranking_type = 6;
				break;
			case TabType.GVG:
				ranking_type = 3;
				break;
		}

		m_connector.Request(
			GameGetHeroRankingRequest.Create(ranking_type, league_id),
			(bool success, ServerWebResponse response) =>
			{
				if (success)
				{
					GameGetHeroRankingResponse resp = (GameGetHeroRankingResponse)response;
					SetContent(resp);
				}
			});
	}

	private void SetContent(GameGetHeroRankingResponse resp)
	{
		// An empty ranking returns before the animation, leaving the earlier term and characters
		// in place.
		if (resp.ranking == null || resp.ranking.Length == 0)
		{
			return;
		}
		// アニメ!
		PlayAnim(true);
		SetTerm(resp.start_tm, resp.end_tm);
		SetChara(resp.ranking);
	}

	private void SetTerm(long start, long end)
	{
		DateTime start_dt = TimeUtil.GetDateTime(start);
		DateTime end_dt = TimeUtil.GetDateTime(end);
		// The localized format receives the start as {0} and the end as {1}.
		m_ranking_term_text.text = string.Format(Localization.Get("CHARA_RANKING_WINDOW_TERM_TEXT"), start_dt, end_dt);
	}

	/// <summary>
	/// Ranks 1 and 2 fill the large icons, and cell i shows rank 3 + i, so eight cells cover ranks
	/// 3 to 10. With five entries, cells 0 to 2 show ranks 3 to 5 and cells 3 to 7 are hidden. A
	/// missing rank 1 or 2 hides that icon, because Setup receives null.
	/// </summary>
	private void SetChara(CharacterRankingData[] ranking)
	{
		m_top_chara.Setup(GetRankData(ranking, 1));
		m_second_chara.Setup(GetRankData(ranking, 2));

		int size = 8;// 8
		if (m_cells == null)
		{
			m_cells = new CharacterRankingWindowCell[size];
		}
		for (int i = 0; i < size; ++i)
		{
			if (m_cells[i] == null)
			{
				var go = GameObject.Instantiate(m_prefab);
				// The cell is reset to zero position and unit scale under the grid, so the grid's
				// reposition alone decides where it sits.
				go.transform.parent = m_grid.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				CharacterRankingWindowCell cell = go.GetComponent<CharacterRankingWindowCell>();
				m_cells[i] = cell;
			}

			CharacterRankingData data = GetRankData(ranking, 3 + i);
			m_cells[i].gameObject.SetActive(data != null);
			if (data != null)
			{
				m_cells[i].Setup(data);
			}
		}
		// グリッドの配置を再計算させる
		m_grid.repositionNow = true;
	}

	/// <summary>
	/// Returns the first entry with the given rank; later duplicates are ignored.
	/// </summary>
	private CharacterRankingData GetRankData(CharacterRankingData[] list, int rank)
	{
		// Where never returns null, so the null check always passes; FirstOrDefault gives null when
		// no entry has the rank.
		var qw = list.Where(r => r.rank == rank);
		if (qw != null)
		{
			return qw.FirstOrDefault();
		}
		return null;
	}

	/// <summary>
	/// Forward play rewinds to the start at normal speed; backward play starts at the clip's end at
	/// speed -1.
	/// </summary>
	private void PlayAnim(bool forward)
	{
		string set_name = m_animation.clip.name;
		if (forward)
		{
			m_animation[set_name].time = 0.0f;
			m_animation[set_name].speed = 1.0f;
		}
		else
		{
			m_animation[set_name].time = m_animation[set_name].length;
			m_animation[set_name].speed = -1.0f;
		}
		m_animation.Play();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		// The window is destroyed on close, so every CreateAndOpen builds a fresh instance.
		DestroyWindow();
	}

	/// <summary>
	/// Large slot for rank 1 or 2. It relies on the window to forward Awake, Update and OnDestroy,
	/// because Unity does not call them on this class.
	/// </summary>
	[Serializable]
	public class CharaIcon
	{
		const string RarityIcon = "icon_rarity";
		const string RarityIconLegend = "icon_rarity_legend";
		const string RarityIconJobChange = "icon_rarity_jc";
		const string RarityIconLegendJC = "icon_rarity_legend_jc";

		public GameObject m_new_icon;
		public UITexture m_chara_tex;
		public UISprite m_type_bg;
		public UISprite m_type_icon;
		public UILabel m_rank_label;
		public UICustomLabel m_rank_info;
		public UISprite m_rarity_icon;
		public UILabel m_hero_name;
		public GameObject m_root;
		public UIButton m_button;

		/// <summary>
		/// Width of one rarity star as laid out in the prefab, used as the unit when sizing the
		/// star sprite.
		/// </summary>
		private int m_rarity_star_width;
		private int m_hero_id;
		/// <summary>
		/// Path of the character texture now shown; it is also the asset bundle that gets unloaded
		/// on change or destroy.
		/// </summary>
		private string m_crnt_pict_path = string.Empty;

		public void Awake()
		{
			m_rarity_star_width = m_rarity_icon.width;
			m_root.SetActive(false);
		}

		public void Setup(CharacterRankingData character)
		{
			if (character == null)
			{
				m_root.SetActive(false);
				return;
			}
			m_root.SetActive(true);

			m_hero_id = character.hero_id;
			SetHeroData(character.hero_id);
			SetRank(character.rank);
			SetRankInfo(character.diff, character.is_new == 1);

			// Clearing first keeps a reused slot from stacking click handlers.
			m_button.onClick.Clear();
			EventDelegate.Add(m_button.onClick, OnCharacter);
		}

		/// <summary>
		/// カラー
		/// アイコン
		/// レアリティ
		/// レアリティアイコン
		/// 名前
		/// キャラ
		/// </summary>
		private void SetHeroData(int hero_id)
		{
			SetBgColor(HeroUtil.GetHeroColorType(hero_id));
			SetTypeIcon(hero_id);
			SetRarity(hero_id);
			SetName(hero_id);
			SetCharaTex(hero_id);
		}

		private void SetBgColor(ColorTypeDef color)
		{
			// Colours not listed here leave the previous background colour; the inheritance
			// component then pushes the colour to the children.
			NGUIColorInheritance ngui = m_root.GetComponent<NGUIColorInheritance>();
			switch (color)
			{
				case ColorTypeDef.RED: m_type_bg.color = new Color(0.60784316f, 0.0f, 0.0f); break;
				case ColorTypeDef.BLUE: m_type_bg.color = new Color(0.0f, 0.3254902f, 0.5764706f); break;
				case ColorTypeDef.GREEN: m_type_bg.color = new Color(0.0f, 0.54901963f, 0.14117648f); break;
				case ColorTypeDef.WHITE: m_type_bg.color = new Color(0.54509807f, 0.7058824f, 0.73333335f); break;
			}
			ngui.UpdateChildNowColor(m_type_bg);
		}

		private void SetTypeIcon(int hero_id)
		{
			// Job-change heroes get an icon level offset from define data, and all others get 0;
			// OnCharacter computes the same value.
			int icon_add = HeroUtil.CanJobChange(hero_id) ? (int)BaseDataManager.GetDefineData(DefineDataType.JOB_CHANGE_HIGH_GRADE_LEVEL) : 0;
			m_type_icon.spriteName = HeroUtil.GetHeroTypeIconName(hero_id, true, icon_add);
		}

		/// <summary>
		/// The sprite is chosen by legend status and job change, and the width grows by one star
		/// width per star. A 20-wide star and a star count of 4 give 80.
		/// </summary>
		private void SetRarity(int hero_id)
		{
			int rarity = HeroUtil.GetInitRarity(hero_id);
			int rarity_count = HeroUtil.RarityStarCount(rarity);
			if (HeroUtil.IsLegend(rarity))
			{
				if (HeroUtil.CanJobChange(hero_id))
				{
					m_rarity_icon.spriteName = RarityIconLegendJC;
				}
				else
				{
					m_rarity_icon.spriteName = RarityIconLegend;
				}
			}
			else if (HeroUtil.CanJobChange(hero_id))
			{
				m_rarity_icon.spriteName = RarityIconJobChange;
			}
			else
			{
				m_rarity_icon.spriteName = RarityIcon;
			}
			m_rarity_icon.width = m_rarity_star_width * rarity_count;
		}

		private void SetName(int hero_id)
		{
			m_hero_name.text = HeroUtil.GetName(hero_id);
		}

		/// <summary>
		/// Reloads only when the path changes, unloading the old bundle first. If Resources.Load
		/// returns null, the texture is hidden and Update keeps retrying.
		/// </summary>
		private void SetCharaTex(int hero_id)
		{
			SvHeroData svHeroData = BaseDataManager.GetBaseData().heroList[hero_id];
			var path = HeroUtil.GetTexturePath(svHeroData.chara_id, CharacterData.CHARA_TEX_SIZE.M_SIZE, HeroAwakeningTypeDef.Awakening);
			if (string.IsNullOrEmpty(path))
			{
				return;
			}
			if (!path.Equals(m_crnt_pict_path))
			{
				if (m_chara_tex.mainTexture != null && !string.IsNullOrEmpty(m_crnt_pict_path))
				{
					m_chara_tex.mainTexture = null;
					AssetBundleData.Unload(m_crnt_pict_path, true);
				}
				m_crnt_pict_path = path;
				AssetBundleManager.LoadFile(path);

				Texture2D texture = (Texture2D)Resources.Load(m_crnt_pict_path);
				if (texture == null)
				{
					m_chara_tex.mainTexture = null;
					m_chara_tex.alpha = 0.0f;
				}
				else
				{
					m_chara_tex.mainTexture = texture;
					m_chara_tex.alpha = 1.0f;
				}
			}
		}

		private void SetRank(int ranking)
		{
			m_rank_label.text = string.Format(Localization.Get("CHARA_RANKING_WINDOW_RANKING"), ranking);
		}

		/// <summary>
		/// 0 同列
		/// 1 ↑
		/// -1 ↓
		/// new
		/// </summary>
		private void SetRankInfo(int change_rank, bool is_new)
		{
			string text = string.Empty;
			if (is_new)
			{
				text = Localization.Get("CHARA_RANKING_WINDOW_NEW");
			}
			else
			{
				text = RankInfoText.GetText(change_rank);
			}
			m_rank_info.SetTagText(text);
			m_new_icon.SetActive(is_new);
		}

		/// <summary>
		/// Opens the hero detail window at the hero's initial rarity and that rarity's level cap,
		/// or 0 with no rarity entry, and destroys the window when it closes.
		/// </summary>
		private void OnCharacter()
		{
			int init_rarity = HeroUtil.GetInitRarity(m_hero_id);
			SvHeroRarityData rarityData = BaseDataManager.GetBaseData().heroRarityList[init_rarity];
			int maxLevel = 0;
			if (rarityData != null)
			{
				maxLevel = rarityData.levelcap;
			}
			int icon_add = HeroUtil.CanJobChange(m_hero_id) ? (int)BaseDataManager.GetDefineData(DefineDataType.JOB_CHANGE_HIGH_GRADE_LEVEL) : 0;
			ChatHeroWindow window = ChatHeroWindow.CreateAndOpen(m_hero_id, init_rarity, maxLevel, 0, true, icon_add, true);
			window.m_window.ClosedDelegate += () =>
			{
				window.DestroyWindow();
			};
		}

		/// <summary>
		/// Only the last loaded path is unloaded.
		/// </summary>
		public void OnDestroy()
		{
			if (!string.IsNullOrEmpty(m_crnt_pict_path))
			{
				AssetBundleData.Unload(m_crnt_pict_path, true);
			}
		}

		public void Update()
		{
			// Retries the load while a path is set but no texture is shown; on success it fades
			// the texture in over 0.2 seconds.
			if (m_chara_tex.mainTexture == null && !string.IsNullOrEmpty(m_crnt_pict_path))
			{
				m_chara_tex.mainTexture = (Texture2D)ResourceLoader.Load(m_crnt_pict_path);
				if (m_chara_tex.mainTexture != null)
				{
					m_chara_tex.alpha = 0.0f;
					var tween = TweenAlpha.Begin(m_chara_tex.gameObject, 0.2f, 1);
					// Alpha is set to 0 first, so the tween starts from fully transparent.
					tween.SetStartToCurrentValue();
				}
			}
		}
	}

	/// <summary>
	/// Shared with CharacterRankingWindowCell. A positive difference uses the up text and a
	/// negative one the down text, with the number passed as is, so -3 is formatted as -3. Zero
	/// uses the stay text.
	/// </summary>
	public class RankInfoText
	{
		public static string GetText(int change_rank)
		{
			string text = string.Empty;
			if (change_rank > 0)
			{
				text = string.Format(Localization.Get("CHARA_RANKING_WINDOW_RANK_UP"), change_rank);
			}
			else if (change_rank < 0)
			{
				text = string.Format(Localization.Get("CHARA_RANKING_WINDOW_RANK_DOWN"), change_rank);
			}
			else
			{
				text = Localization.Get("CHARA_RANKING_WINDOW_RANK_STAY");
			}
			return text;
		}
	}
}

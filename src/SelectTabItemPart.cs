/*
 * Displays one entry of an item box from a TabItemData, without doing any network work. Awake
 * records every child widget with its starting color, so SetColor can either restore those colors
 * or dim them. Setup first clears the previous delegates and icons, then applies each part of the
 * data. SetTexMaterial must run before SetFrame, because it loads the hero data that SetFrame uses
 * for the special frame. The icon texture is tracked by path: a new path unloads the old one,
 * Update keeps retrying while no texture is set, and OnDestroy unloads the current one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// いわゆるアイテムボックスの中身
/// 通信はしない。表示のみ。
/// </summary>
public class SelectTabItemPart : MonoBehaviour {

	/// <summary>
	/// This button may be unassigned; Awake hooks up its click only when it is set.
	/// </summary>
	public UIEventListener m_item_button;
	[SerializeField]
	UIEventListener		m_info_button;

	[SerializeField]
	UITexture			m_item_icon;
	[SerializeField]
	UILabel				m_item_name;
	[SerializeField]
	UICustomLabel m_text_01;
	[SerializeField]
	UILabel				m_text_02;
	[SerializeField]
	UILabel				m_level_label;
	[SerializeField]
	UISprite			m_unit_frame;
	[SerializeField]
	UISprite			m_unit_icon;
	[SerializeField]
	UITexture			m_legend_hero_frame;
	[SerializeField]
	UILabel				m_hero_job_level;
	[SerializeField]
	UISprite			m_rarity_icon;
	[SerializeField]
	UILabel				m_cant_set_label;
	[SerializeField]
	UISprite			m_leader_icon;
    [SerializeField]
    GameObject m_not_building_frame;
    [SerializeField]
    UILabel m_not_building_label;
	[SerializeField]
	UISprite m_bg;
	[SerializeField]
	SwitchingTextLabel	m_switching_text;
	[SerializeField]
	GameObject m_travel_point_eff;
	[SerializeField]
	GameObject m_rental;	//レンタル
	[SerializeField]
	UILabel	m_rental_label;	//レンタルのテキスト

	[SerializeField]
	Material	m_legend_eff_material;
	[SerializeField]
	Material	m_default_material;

	public int									m_item_index;

	public SELECT_TAB_MENU_TYPE					m_tab_menu_type;

	public TabItemData							m_tab_item_data;
	private SvHeroData							m_sv_hero_data = null;
	/// <summary>
	/// The width of one rarity star, taken from the sprite in Awake. SetRarity multiplies it by the
	/// star count.
	/// </summary>
	private int									m_rarity_star_width;
    
	private Action<SelectTabItemPart>			m_ItemButtonDelegate;
	protected Action<SelectTabItemPart>			m_InfoButtonDelegate;

	private IEnumerator<Texture2D>	m_pict_loader;

	/// <summary>
	/// Four rarity sprite names, one for each combination of legend rarity and job change.
	/// </summary>
	private const string RarityIcon			= "icon_rarity";
	private const string RarityIconJobChange	= "icon_rarity_jc";
	private const string RarityIconLegend		= "icon_rarity_legend";
	private const string RarityIconLegendJC	= "icon_rarity_legend_jc";

	/// <summary>
	/// Child widgets captured in Awake, used by SetDepth to shift every widget's depth.
	/// </summary>
	private UIWidget[] m_widgets = new UIWidget[0];

	/// <summary>
	/// The path of the loaded icon. It lets SetTexture skip reloading the same path, and it is used
	/// by the Update retry and the OnDestroy unload.
	/// </summary>
	private string m_crnt_pict_path = string.Empty;

	/// <summary>
	/// UIWidgetの初期値池
	/// </summary>
	private Dictionary<UIWidget, Color>	m_widget_dic = new Dictionary<UIWidget, Color>();

	public UISprite BG {
		get {
			return m_bg;
		}
	}


	public Action<SelectTabItemPart> ItemButtonDelegate
	{
		get { return m_ItemButtonDelegate; }
		set { m_ItemButtonDelegate = value; }
	}


	public Action<SelectTabItemPart> InfoButtonDelegate
	{
		get { return m_InfoButtonDelegate; }
		set { m_InfoButtonDelegate = value; }
	}


	private void Awake()
	{
		// The default GetComponentsInChildren skips inactive objects, so widgets that start
		// inactive are not recorded and are never recolored.
		m_widgets = this.gameObject.GetComponentsInChildren<UIWidget>();
		foreach(var widget in m_widgets){
			m_widget_dic.Add(widget, widget.color);
		}

		m_rarity_star_width = m_rarity_icon.width;
        m_legend_hero_frame.gameObject.SetActive(false);

		if (m_item_button != null)
		{
			m_item_button.onClick = OnClickItem;
		}

		if (m_info_button != null)
		{
			m_info_button.onClick = OnClickInfo;
		}
	}

	void Update()
	{
		// Polls every frame while the icon has no texture, so an asset that was not ready at
		// SetTexture time appears once it loads.
		if(m_item_icon != null && m_item_icon.mainTexture == null){
			m_item_icon.mainTexture = (Texture2D)ResourceLoader.Load( m_crnt_pict_path );
			if(m_item_icon.mainTexture != null){
				// A late-loaded texture fades in from alpha 0 to 1 over 0.2 seconds.
				m_item_icon.alpha = 0f;
				var tween = TweenAlpha.Begin(m_item_icon.gameObject, 0.2f, 1f);
				// 初期色強制
				tween.SetStartToCurrentValue();

                // When the fade ends, an NGUIColorInheritance on this object, if there is one, is
                // asked to update the icon.
                tween.onFinished.Add(new EventDelegate(ForceUpdateColor));
                
            }
		}

	}

    void ForceUpdateColor()
    {
        var inheritance = GetComponent<NGUIColorInheritance>();
        if(inheritance){
            inheritance.UpdateChild(m_item_icon);
        }
    }

    void OnDestroy()
	{
		// Releases the bundle for the icon path currently held.
		AssetBundleData.Unload(m_crnt_pict_path, true);
	}

	/// <summary>
	/// 表示前の初期化
	/// </summary>
	private void Init()
	{
		// Clearing both delegates means a reused part never fires the previous item's callbacks
		// when Setup receives null for them.
		this.ItemButtonDelegate = null;
		this.InfoButtonDelegate = null;

		m_leader_icon.gameObject.SetActive( false );
		m_info_button.gameObject.SetActive( false );
		m_rental.gameObject.SetActive( false );
	}

	/// <summary>
	/// タブにある情報をテクスチャとテキストに書き込む
	/// </summary>
	/// <param name="data">TabItemData</param>
	public void Setup(TabItemData data, Action<SelectTabItemPart> select_item = null, Action<SelectTabItemPart> select_info = null)
	{
		Init();

		m_tab_item_data = data;
		SetTexture(data.texture_path);
		// This must run before SetFrame, which reads the m_sv_hero_data set here.
		SetTexMaterial(data.unit_type, data.id);
		SetName(data.name);
		// An empty none_text means the item can be selected, which keeps the frame texture active.
		SetFrame(data.unit_type, data.id, data.is_awoken, data.job_level, (data.none_text == string.Empty));
		SetLevel(data.level);
		// SetCrewAndTravel reads m_tab_item_data, so the assignment above must come first.
		SetCrewAndTravel(data.is_travel_point, data.crew_num, data.crew_capacity);
		SetSubText(data.text_02);
		SetRarity(data.rarity, data.job_level);
		SetNonBuildingFrame(data.non_building_frame);

		m_info_button.gameObject.SetActive(data.is_info_button);
		m_leader_icon.gameObject.SetActive(data.is_leader);
		m_cant_set_label.text = data.none_text;
		// A non-empty none_text dims the whole part and shows the reason in the cant-set label.
		SetColor((data.none_text == string.Empty));

		SetButton(select_item, select_info);

		SetRentalData(data);
	}

	/// <summary>
	/// 選択可否に応じた色をセット
	/// </summary>
	/// <param name="active"></param>
	private void SetColor(bool active)
	{
		var info_sprite = m_info_button.GetComponentInChildren<UISprite>();
		foreach(var widget_pair in m_widget_dic){
			// The cant-set label and the info button sprite always keep their current colors.
			if(widget_pair.Key != m_cant_set_label && widget_pair.Key != info_sprite)
			{
				if(active){
					widget_pair.Key.color = widget_pair.Value;
				}
				else{
					// Dimming halves RGB and sets alpha to 1. For example, (1, 0.8, 0.6, 0.5)
					// becomes (0.5, 0.4, 0.3, 1).
					widget_pair.Key.color = new Color(widget_pair.Value.r/2, widget_pair.Value.g/2, widget_pair.Value.b/2);
				}
			}
		}
	}


	/// <summary>
	/// Depthのセット
	/// </summary>
	/// <param name="depth"></param>
	public void SetDepth(int depth)
	{
		foreach(var temp in m_widgets){
			// Depths are added to, not replaced, so repeated calls accumulate. For example, depths
			// 1 and 2 shifted by 10 become 11 and 12.
			temp.depth += depth;
		}
	}

	/// <summary>
	/// Depthのセット
	/// </summary>
	/// <param name="panel"></param>
	public void SetDepth(UIWidget panel)
	{
		if(panel != null){
			SetDepth(panel.depth);
		}
	}

	/// <summary>
	/// ボタンセット
	/// </summary>
	/// <param name="select_item"></param>
	/// <param name="select_info"></param>
	void SetButton(Action<SelectTabItemPart> select_item = null, Action<SelectTabItemPart> select_info = null)
	{
		// A null argument leaves the delegate as it is, and Init has already set it to null.
		if(select_item != null)
		{
			this.ItemButtonDelegate = select_item;
		}

		if(select_info != null)
		{
			this.InfoButtonDelegate = select_info;
		}
	}

	/// <summary>
	/// 名前をセット
	/// </summary>
	/// <param name="name"></param>
	public void SetName(string name)
	{
		// An empty name hides the label and keeps its old text.
		m_item_name.gameObject.SetActive(name != string.Empty);
		if(name != string.Empty)
		{
			m_item_name.text = name;
		}

	}

	/// <summary>
	/// テクスチャをセット
	/// </summary>
	/// <param name="path"></param>
	private void SetTexture(string path)
	{
		// A null path leaves the current texture untouched.
		if(path == null){
			return;
		}

		// Asking for the same path again does no work.
		if(!path.Equals(m_crnt_pict_path)){
			// 前に使っていたものは開放する
			if(m_item_icon.mainTexture != null)
			{
				m_item_icon.mainTexture = null;
				// The old bundle is unloaded only when a texture is currently shown.
				AssetBundleData.Unload(m_crnt_pict_path, true);
			}

			m_crnt_pict_path = path;
			AssetBundleManager.LoadFile(path, true);
			Texture2D icon = (Texture2D)ResourceLoader.Load(m_crnt_pict_path);
			// A failed load hides the icon and leaves mainTexture null, so Update keeps retrying
			// this path.
			if(icon == null){
				m_item_icon.mainTexture = null;
				m_item_icon.alpha = 0f;
			}
			else{
				m_item_icon.mainTexture = icon;
				m_item_icon.alpha = 1f;
			}
		}
	}

	private void SetTexMaterial(int unit_category, int hero_id)
	{
		// 情報を取得する
		m_sv_hero_data = null;
		if (BaseDataManager.GetBaseData().heroList.ContainsKey(hero_id))
		{
			// A hero id not in the list leaves no hero data for this item.
			m_sv_hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		}

		// A hero with a non-zero visual_id uses the legend effect material; every other item uses
		// the default material.
		if (m_sv_hero_data != null && m_sv_hero_data.visual_id != 0)
		{
			m_item_icon.material = m_legend_eff_material;
		}
		else
		{
			m_item_icon.material = m_default_material;
		}
	}

	/// <summary>
	/// ユニットフレームをセット
	/// </summary>
	/// <param name="unit_category"></param>
	/// <param name="hero_id"></param>
	/// <param name="is_awoken"></param>
	/// <param name="job_level"></param>
	/// <param name="is_active"></param>
	private void SetFrame(int unit_category, int hero_id, bool is_awoken, int job_level, bool is_active=true)
	{
		// A negative unit category hides the frame and type icon and leaves the job level text
		// unchanged.
		m_unit_frame.gameObject.SetActive((unit_category >= 0));
		m_unit_icon.gameObject.SetActive((unit_category >= 0));

		if(unit_category >= 0)
		{
			m_unit_frame.spriteName = HeroUtil.GetHeroIconFrameName(hero_id, is_awoken);
			m_unit_icon.spriteName = HeroUtil.GetHeroTypeIconName(hero_id, is_awoken, job_level);

			m_hero_job_level.text = HeroUtil.GetHeroJobLevelStr(job_level);

			SetSpecialFrame(m_sv_hero_data, m_legend_hero_frame, true, is_active);
		}
	}

	private void SetSpecialFrame(SvHeroData data, UITexture tex, bool is_large=false, bool is_active=true)
	{
		// No hero data, or a visual_id of 0, hides the special frame.
		if(data == null || data.visual_id == 0)
		{
			tex.gameObject.SetActive (false);
			return;
		}
		
		string frame_path = string.Empty;
		if(is_large)
		{
			// visual_id is padded to two digits, so 7 becomes "07" in the file name.
			frame_path = "Assets/Download/Textures/UI/HeroFrameSpecial/hero_frame_special_l_" + data.visual_id.ToString ("00") + ".png";
		}
		else
		{
			frame_path = "Assets/Download/Textures/UI/HeroFrameSpecial/hero_frame_special_" + data.visual_id.ToString ("00") + ".png";
		}

		HeroIcon icon = new HeroIcon();
		icon.LoadAndSetTexture(frame_path, tex, is_active);
	}

	/// <summary>
	/// ユニットレベルをセット
	/// </summary>
	/// <param name="level"></param>
	private void SetLevel(int level)
	{
		// A level of zero or less hides the level label.
		m_level_label.gameObject.SetActive((level > 0));
		if(level > 0)
		{
			string text = Localization.Get("COMMON_ICON_LEVEL");
			m_level_label.text = string.Format(text, level);
		}
	}

	/// <summary>
	/// 乗員欄をセット
	/// </summary>
	/// <param name="crew_num"></param>
	/// <param name="crew_capacity"></param>
	private void SetCrewAndTravel(bool is_travel_point, int crew_num, int crew_capacity)
	{
		m_text_01.gameObject.SetActive(false);
		m_travel_point_eff.SetActive(false);
		m_switching_text.gameObject.SetActive(false);

		bool is_active = false;
		if(is_travel_point)
		{
			// タグを作る
			int hero_id = -1;
			// hero_id stays -1 when personal_id is not one of the user's heroes.
			if(UserDataManager.Heroes.ContainsKey(m_tab_item_data.personal_id)){
				hero_id = UserDataManager.Heroes[m_tab_item_data.personal_id].hero_id;
			}
			if(BaseDataManager.GetBaseData().heroList.ContainsKey(hero_id))
			{
				int item_rate = HeroUtil.GetEventEffectValue_ItemDrop(hero_id);
				float exp_rate = HeroUtil.GetEventEffectValue_Exp(hero_id);
				float gold_rate = 0;
				float us_gem_rate = 0;
				float area_travel_time_rate = 0;
				float area_travel_fp_rate = 0;
				float area_travel_rate = HeroUtil.GetEventEffectValue_Param_IgnoreArea(out gold_rate, out us_gem_rate, out area_travel_time_rate, out area_travel_fp_rate, hero_id);

				List<string> text_list = HeroUtil.GetTravelPointTextList(hero_id, item_rate, exp_rate, area_travel_rate);
				if(text_list.Count > 0)
				{
					m_travel_point_eff.SetActive(true);
					m_switching_text.gameObject.SetActive(true);
					m_switching_text.SetText(text_list);
					is_active = true;
				}
			}
		}

		// The crew count appears only when no travel-point text was shown.
		if(!is_active)
		{
			SetCrewNum(crew_num, crew_capacity);
		}
	}
	private void SetCrewNum(int crew_num, int crew_capacity)
	{
		// A capacity of zero shows nothing. For example, 3 of 5 shows the follower icon tag
		// followed by "3/5".
		bool is_active = (crew_capacity > 0);
		if(is_active)
		{
			m_text_01.gameObject.SetActive (true);

			m_text_01.SetTagText ("<icon=font_follower_icon_20>" + crew_num + "/" + crew_capacity);
		}
	}

	/// <summary>
	/// サブテキストをセット
	/// </summary>
	/// <param name="text"></param>
	private void SetSubText(string text)
	{
		// An empty sub text hides its label.
		m_text_02.gameObject.SetActive(text != string.Empty);
		m_text_02.text = text;
	}

	/// <summary>
	/// レアリティをセット
	/// </summary>
	/// <param name="rarity"></param>
	/// <param name="job_level"></param>
	private void SetRarity(int rarity, int job_level)
	{
		// The sprite name is still set when rarity is 0 or less, but the icon is hidden and its
		// width is not changed.
		m_rarity_icon.gameObject.SetActive((rarity > 0));

		if (HeroUtil.IsLegend(rarity))
		{
			if(HeroUtil.IsJobChanged(job_level))
			{
				m_rarity_icon.spriteName = RarityIconLegendJC;
			}
			else
			{
				m_rarity_icon.spriteName = RarityIconLegend;
			}
		}
		else
		{
			if(HeroUtil.IsJobChanged(job_level))
			{
				m_rarity_icon.spriteName = RarityIconJobChange;
			}
			else
			{
				m_rarity_icon.spriteName = RarityIcon;
			}
		}

		if (rarity > 0)
		{
			int count = HeroUtil.RarityStarCount(rarity);
			// For example, a star width of 20 px and 4 stars gives a width of 80 px.
			m_rarity_icon.width = m_rarity_star_width * count;
		}
	}

	private void SetRentalData(TabItemData data)
	{
		// The rental marker follows data.IsRental(), and the label text is set either way.
		m_rental.gameObject.SetActive(data.IsRental());
        m_rental_label.text = data.rental_text;

    }

    /// <summary>
	/// 建造物が未建造
	/// </summary>
	/// <param name="non_building"></param>
	void SetNonBuildingFrame(bool non_building)
	{
        // The "not built" label text is filled in even while its frame is hidden.
        m_not_building_frame.SetActive(non_building);
        m_not_building_label.text = Localization.Get("SHIP_BUILDING_LIST_NOT_BUILDING");
    }

    /// <summary>
    /// Itemをクリック
    /// </summary>
    /// <param name="go"></param>
    void OnClickItem(GameObject go)
	{
		// Clicks without a delegate are ignored, and the select sound plays only when a delegate
		// handles the click.
		if(m_ItemButtonDelegate != null)
		{
			SeManager.PlaySelect ();
			m_ItemButtonDelegate(this);
		}
	}

	/// <summary>
	/// Infoをクリック
	/// </summary>
	/// <param name="go"></param>
	void OnClickInfo(GameObject go)
	{
		if(m_InfoButtonDelegate != null)
		{
			SeManager.PlaySelect ();
			m_InfoButtonDelegate(this);
		}
	}
}

/*
 * Builds a hero icon widget from several kinds of input: a user's hero record, a bare hero id, a
 * guild member, a fully awakened preview, or a friend profile. Each hero setter clears the defeat
 * mark and the gauges, then looks up master data by hero id into m_sv_hero_data and switches the
 * core widgets on. It then sets, in order, the texture, rarity stars, frame, job level,
 * travel-point text and level label. These helpers share m_sv_hero_data, m_user_hero_data and
 * is_legend, so the data must be stored before they run. Extend_ methods reuse or add extension
 * components on the same GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroIcon : IconBase
{

	// マークの種類
	public enum Marker
	{
		/// <summary>
		/// Each value is also an index into m_selected_markers, whose length is (int)Multi + 1, so
		/// Multi has to stay the last member.
		/// </summary>
		Single,
		Multi,
	}

	/// <summary>
	/// SetSpecialFrame appends the visual id as two digits plus ".png", so visual_id 3 gives the
	/// path ending "hero_frame_special_03.png".
	/// </summary>
	public const string HERO_FRAME_SPECIAL = "Assets/Download/Textures/UI/HeroFrameSpecial/hero_frame_special_";

	/// <summary>
	/// SetHero always uses IconLeader, while SetGuildLeaderIcon picks between the two guild sprites
	/// from the member status.
	/// </summary>
	private const string IconLeader = "icon_leader";
	private const string IconLeaderGuild = "icon_leader_guild";
	private const string IconLeaderGuildSub = "icon_leader_guild_sub";
	/// <summary>
	/// SetRarityStars picks one of these four sprites by two tests: whether the hero is a legend,
	/// and whether the job level counts as job-changed.
	/// </summary>
	private const string RarityIcon = "icon_rarity";
	private const string RarityIconJobChange = "icon_rarity_jc";
	private const string RarityIconLegend = "icon_rarity_legend";
	private const string RarityIconLegendJC = "icon_rarity_legend_jc";

	//====================================================
	// HEROアイコン
	//====================================================

	// 自身
	[SerializeField] private UISprite m_button;

	// キャラクタテクスチャ
	[SerializeField] private UITexture m_hero_tex;
	// レベル文字
	[SerializeField] private UILabel m_hero_level;
	// NOT SET ラベル
	[SerializeField] private UILabel m_not_set_label;
	// レベル不足 助っ人
	[SerializeField] private UILabel m_level_shortage;
	// レアリティアイコン
	[SerializeField] private UISprite m_rarity_icon;	
	// ヒーローのタイプのフレーム
	[SerializeField] private UISprite m_hero_type_frame;
	// ヒーローのタイプのアイコン
	[SerializeField] private UISprite m_hero_type_icon;
	// レジェンドフレーム
	[SerializeField] private UITexture m_legend_frame;

	// 格職レベル表示ラベル
	[SerializeField] private UILabel m_job_level_label;

	// 選択マーク(複数枚)
	[SerializeField] private UISprite m_selected_multi;
	// 選択マーク(１枚)
	[SerializeField] private UISprite m_selected_single;
	// 選択中の数ラベル
	[SerializeField] private UILabel m_selected_lbl;
	// ロックアイコン
	public UISprite m_lock;
	// マーカー用
	[SerializeField] private Marker m_marker;
	// 撃破マーク
	[SerializeField] private GameObject m_defeat_obj;
	// HPゲージ
	[SerializeField] private UISlider m_gauge_hp;
	// スキルゲージ
	[SerializeField] private UISlider m_gauge_skill;
	// リーダーアイコン
	[SerializeField] private UISprite m_leader_icon;
	// 旅パラメータ変化あり背景
	[SerializeField] private GameObject m_travel_point_root;
	/// <summary>
	/// Receives the list of travel-point strings from SetTravelPoint or SetTravelPointText.
	/// </summary>
	[SerializeField] private SwitchingTextLabel m_travel_point_label;
	[SerializeField] private GameObject m_travel_point_eff;
	// レジェンド用変更マテリアル
	[SerializeField] private Material m_legend_eff_material;
	/// <summary>
	/// Restored by SetHeroTex and SetHeroTexMaterialForce whenever the hero gets no special visual.
	/// </summary>
	private Material m_default_material;

	// レンタル
	[System.Serializable]
	class Rental {
		public GameObject root;
		public GameObject bg;
		public GameObject num;
		public UILabel rental_txt;
		public UILabel num_text;

		/// <summary>
		/// Hides every rental object and blanks both labels; Awake calls it so a fresh icon shows
		/// no rental state.
		/// </summary>
		public void Init() {
			root.gameObject.SetActive(false);
			bg.gameObject.SetActive(false);
			num.gameObject.SetActive(false);
			rental_txt.text = string.Empty;
			num_text.text = string.Empty;
		}
	}

	
	// NEWアイコン
	[SerializeField] protected GameObject m_new_icon_root;

	// 制覇ポイント
	[SerializeField] protected UISprite		m_conquest_point;
	// 制覇ポイントラベル
	[SerializeField] protected UILabel		m_conquest_point_label;

	//　レンタル
	[SerializeField] private Rental m_rental;

	/// <summary>
	/// Passed to HeroUtil.GetTexturePath in SetHeroTex to choose the texture size variant.
	/// </summary>
	private CharacterData.CHARA_TEX_SIZE m_tex_size = CharacterData.CHARA_TEX_SIZE.S_SIZE;
	//==========================================
	// クラス用データ
	//==========================================

	// 選択した時のマーカーオブジェクト
	private GameObject[] m_selected_markers = new GameObject[(int)Marker.Multi + 1];

	/// <summary>
	/// Master data row for the shown hero; SetHeroData assigns it only when the id is found,
	/// otherwise the previous value stays.
	/// </summary>
	private SvHeroData m_sv_hero_data = null;
	/// <summary>
	/// Null for icons built from a bare hero id; SetFriendHero fills it with a record built locally
	/// whose user_hero_id is -1.
	/// </summary>
	private SvUserHeroData m_user_hero_data = null;

	/// <summary>
	/// Count written into m_selected_lbl when positive.
	/// </summary>
	private int m_selected_num = 0;
	/// <summary>
	/// Width of the rarity sprite as laid out in the scene, read in Awake before any resize;
	/// SetRarityStars multiplies it by the star count.
	/// </summary>
	private int m_rarity_star_width;

	/// <summary>
	/// Set by SetHeroData from the hero id; it chooses the legend sprites and the legend rarity
	/// clamp in SetRarityStars.
	/// </summary>
	private bool is_legend = false;

	//==========================================
	// アクセサ
	//==========================================
	
	public override IconType IconType {
		get {
			return IconType.Hero;
		}
	}

	public Marker SelectMode {
		get {
			return m_marker;
		}

		// The visible marker moves only if the old one is active in the hierarchy; otherwise only
		// the mode changes, and the next SelectedNum set shows the right marker.
		set {
			// 現在のモードと違えばマーカーの変更
			if(m_marker != value)
			{
				// アクティブなマーカーを非アクティブに
				GameObject active_obj = m_selected_markers[(int)m_marker];
				if(active_obj.activeInHierarchy)
				{
					active_obj.SetActive(false);
					// 新しい方を有効に
					m_selected_markers[(int)value].SetActive(true);
				}

			}
			// 選択モードを代入
			m_marker = value;
		}
	}

	public int SelectedNum {
		get {
			return m_selected_num;
		}
		// Zero or below hides the current mode's marker and leaves the label text as it was; a
		// positive value such as 3 shows the marker and writes "3".
		set {
			// マーカー不可視
			if(value <= 0)
			{
				m_selected_markers[(int)m_marker].gameObject.SetActive(false);
			}
			else{
				// 処理済みのマーカーの適切な方を表示
				m_selected_markers[(int)m_marker].gameObject.SetActive(true);
				m_selected_lbl.text = value.ToString();
			}
			// 選択中の心の数を代入
			m_selected_num = value;
		}
	}

	// 現在レベル
	public int Level {
		get;
		private set;
	}

	// レアリティ
	public int Rarity {
		get;
		private set;
	}

	// 覚醒済みか
	public bool Awoken {
		get;
		private set;
	}

	// サーバデータ
	public SvHeroData SvData {
		get {
			return m_sv_hero_data;
		}
	}

	// ユーザーデータ
	public SvUserHeroData UserData {
		get {
			return m_user_hero_data;
		}
		set {
			m_user_hero_data = value;
		}
	}

	// レベルの可視不可視
	public bool LevelVisible {
		// Reads isActiveAndEnabled, so it also reflects the GameObject's active state, while the
		// setter toggles only the component's enabled flag.
		get {
			return m_hero_level.isActiveAndEnabled;
		}
		set {
			m_hero_level.enabled = value;
		}
	}

	// シルエットモード
	public bool SilhouetteMode {
		get {
			return (m_hero_tex.color != Color.black);
		}
		set {
			// True tints the texture dark grey (0.11 per channel) and false restores white.
			if(value)
			{
				m_hero_tex.color = new Color(0.11f, 0.11f, 0.11f, 1.0f);
			}
			else{
				m_hero_tex.color = Color.white;
			}

		}
	}

	// フレーム可視
	public bool FrameVisible
	{
		get {
			return m_hero_type_frame.enabled;
		}
		// Toggles the enabled flag of the frame, the type icon and the rarity icon, not their
		// GameObjects; the getter reads only the frame.
		set {
			m_hero_type_frame.enabled = value;
			m_hero_type_icon.enabled = value;
			m_rarity_icon.enabled = value;
		}
	}

	/** レンタル可視 */
	public bool RentalVisible {
		set {
			// Affects only the rental root; the background and the count are switched by
			// SetActiveRental and SetActiveRentalUseNum.
			m_rental.root.gameObject.SetActive(value);
		}
	}

	// プロフィールから表示したかどうか
	public bool IsFriend { get; private set; }

	//==========================================
	// ロジック系
	//==========================================
	/// <summary>
	/// 生成する
	/// </summary>
	/// <returns>The create.</returns>
	public static HeroIcon Create()
	{
		// Delegates to the generic IconBase factory, tagged as a hero icon.
		return IconBase.Create<HeroIcon>(IconType.Hero);
	}

	protected override void Awake()
	{
		// Base setup runs first; then optional overlays are hidden so a new icon starts blank.
		base.Awake();

		m_selected_multi.gameObject.SetActive(false);
		m_selected_single.gameObject.SetActive(false);
		// Cached here, before SetRarityStars rewrites the width, so later resizes are always based
		// on the width of a single star.
		m_rarity_star_width = m_rarity_icon.width;
		m_lock.gameObject.SetActive(false);
		m_leader_icon.gameObject.SetActive(false);

		m_travel_point_root.SetActive(false);

		// リスト化
		m_selected_markers[(int)Marker.Single] = m_selected_single.gameObject;
		m_selected_markers[(int)Marker.Multi] = m_selected_multi.gameObject;

		// 格職レベル表示ラベル
		m_job_level_label.gameObject.SetActive(false);

		// レジェンド用フレーム
		m_legend_frame.gameObject.SetActive(false);

		// Rental children are hidden through Init, and IsFriend starts false until SetFriendHero
		// sets it.
		m_rental.Init();
		IsFriend = false;

	}

	// マスターデータテーブルから取得したHeroデータをセットする
	private void SetHeroData(int soldier_id)
	{
		// The legend flag is updated even when the id is missing from heroList.
		is_legend = HeroUtil.IsLegendByHeroId(soldier_id);

		if(BaseDataManager.GetBaseData().heroList.ContainsKey(soldier_id))
		{
			m_sv_hero_data = BaseDataManager.GetBaseData().heroList[soldier_id];
		}
	}

	// マスターデータテーブルから取得したHeroデータを破棄
	private void SetDataNull()
	{
		m_sv_hero_data = null;
		m_user_hero_data = null;
	}


	// ヒーローを設定しているか
	private void SetWidgetsHeroSetState(bool active)
	{
		// Turns the core hero widgets on or off together; the NOT SET and level-shortage labels
		// are hidden either way, and SetGeneralCaption can show the caption again afterwards.
		m_hero_tex.gameObject.SetActive(active);
		m_hero_level.gameObject.SetActive(active);
		m_rarity_icon.gameObject.SetActive(active);
		m_hero_type_frame.gameObject.SetActive(active);
		m_hero_type_icon.gameObject.SetActive(active);
		m_not_set_label.gameObject.SetActive(false);
		m_level_shortage.gameObject.SetActive(false);
	}

	// ヒーローのテクスチャをセットする
	private void SetHeroTex(int hero_id, bool awoken)
	{
		// The texture path comes from the master chara_id, the size setting and the awakening
		// state; the material comes from m_sv_hero_data, so SetHeroData must run first.
		this.Awoken = awoken;
		SvHeroData svdata = BaseDataManager.GetBaseData().heroList[hero_id];
		HeroAwakeningTypeDef is_awoken = (awoken == true)?HeroAwakeningTypeDef.Awakening:HeroAwakeningTypeDef.Normal;
		string path = HeroUtil.GetTexturePath(svdata.chara_id, m_tex_size, is_awoken);
		SetTexture( path );

		// A nonzero visual_id marks a special hero and swaps in the legend effect material.
		if(m_sv_hero_data.visual_id != 0)
		{
			m_main_texture.material = m_legend_eff_material;
		}
		else{
			m_main_texture.material = m_default_material;
		}

	}

	/// <summary>
	/// 強制でヒーローアイコンのマテリアルを切り替える⚠テクスチャの再生成時には再度呼ぶ必要があります
	/// テクスチャの読み込みを待たずに切替を行える
	/// </summary>
	/// <param name="is_legend">If set to <c>true</c> is legend.</param>
	public void SetHeroTexMaterialForce(bool is_legend) {
		// Sets the material without waiting for a texture load; the legend branch also loads
		// special frame 01 into the legend frame.
		if(!is_legend) {
			m_main_texture.material = m_default_material;
		}
		else{
			m_main_texture.material = m_legend_eff_material;
			string path = "Assets/Download/Textures/UI/HeroFrameSpecial/hero_frame_special_01.png";
			LoadAndSetTexture(path, m_legend_frame, true);
		}
	}

	// レアリティの星をセットする
	public void SetRarityStars(int rarity, int job_level)
	{
		// Shows the rarity icon, picks its sprite, then crops it by width to the star count.
		m_rarity_icon.gameObject.SetActive(true);

		// レジェンドのみ
		if (is_legend == true) {
			
			// Legend rarity is clamped to 1 through the defined legend maximum, so out-of-range
			// input still draws at least one star.
			rarity = Mathf.Clamp(rarity, 1, (int)BaseDataManager.GetDefineData(DefineDataType.HERO_MAX_RARITY_LEGEND));

			if (HeroUtil.IsJobChanged(job_level) == true) {
				m_rarity_icon.spriteName = RarityIconLegendJC;
			}
			else {
				m_rarity_icon.spriteName = RarityIconLegend;
			}


		}
		else {
			// 最大格職であれば専用アイコン
			if (HeroUtil.IsJobChanged(job_level) == true) {
				m_rarity_icon.spriteName = RarityIconJobChange;
			}
			else {
				m_rarity_icon.spriteName = RarityIcon;
			}
		}

		// 維持する★の数に応じて横幅を調整してクロップ
		int star_num = HeroUtil.RarityStarCount(rarity);
		// For example, a cached width of 20 and 4 stars gives a width of 80, so the sprite shows
		// exactly four stars.
		m_rarity_icon.width = (m_rarity_star_width * star_num);

		// レアリティを代入しておく(拡張機能で使用してる　さらなる拡張の時はもう少し考えた方がいい)
		Rarity = rarity;
	}

	private void SetRarityStars()
	{
		// Reads m_user_hero_data, so that field must be assigned before this call.
		SetRarityStars(m_user_hero_data.rarity, m_user_hero_data.job_level);
	}

	private void SetRarityStarsHeroID(int hero_id)
	{
		SvHeroData svdata = BaseDataManager.GetBaseData().heroList[hero_id];
		// Uses the master initial rarity with job level 0, so the non-job-changed sprite is shown.
		SetRarityStars(svdata.init_rarity, 0);
	}
	
	/** レンタル状況をセットする */
	public void SetRental(SvUserRentalData rental)
	{
		// An active rental shows the background, the remaining time and the use count; otherwise
		// the background is hidden and both texts are blanked. The root and count objects are left
		// unchanged.
		if (HeroUtil.IsRental(rental)) {
			SetActiveRental(true);
			SetRentalText(rental.end_time);
			SetRentalUseNum(rental.use_cnt);
		}
		else {
			SetActiveRental(false);
			m_rental.rental_txt.text = string.Empty;
			m_rental.num_text.text = string.Empty;
		}
	}

	/** レンタル背景の可視不可視 */
	public void SetActiveRental(bool active) {
		m_rental.bg.gameObject.SetActive(active);
	}

	/** レンタル　残り時間テキストをセット */
	public void SetRentalText(long end_time) {
		m_rental.rental_txt.text = HeroUtil.GetRentedText(end_time);
	}

	/** レンタル　使用可能残数の背景可視不可視 */
	public void SetActiveRentalUseNum(bool active) {
		m_rental.num.gameObject.SetActive(active);
	}

	/** レンタル　使用可能残数をセット */
	public void SetRentalUseNum(int use_num) {
		// A positive count uses the normal key and zero or below uses the OVER key; the number is
		// passed to the format in both cases.
		string localize_key = (0 < use_num) ? "RENTAL_ICON_USE_CNT" : "RENTAL_ICON_USE_CNT_OVER";
		m_rental.num_text.text = string.Format(Localization.Get(localize_key), use_num);
	}

	// レアリティの星の可視不可視
	public void SetActiveRarityStars(bool active)
	{
		m_rarity_icon.gameObject.SetActive(active);
	}
	
	// NOT SET キャプションを追加
	public void SetGeneralCaption(string caption)
	{
		// An empty caption hides the label and any other caption shows it with that text.
		if(caption == string.Empty)
		{
			m_not_set_label.gameObject.SetActive(false);
		}
		else{
			m_not_set_label.gameObject.SetActive(true);
			m_not_set_label.text = caption;
		}
	}

	// ヒーローの種類枠とタイプをセット
	public void SetHeroFrame(bool is_awoken, int job_level = 0)
	{
		// Reads m_sv_hero_data.id for the frame and type sprites, so the hero must have been found
		// in master data first.
		m_hero_type_frame.gameObject.SetActive(true);
		m_hero_type_frame.spriteName = HeroUtil.GetHeroIconFrameName(m_sv_hero_data.id, is_awoken);

		m_hero_type_icon.gameObject.SetActive(true);
		m_hero_type_icon.spriteName = HeroUtil.GetHeroTypeIconName(m_sv_hero_data.id, is_awoken,job_level);

		// 特殊フレーム
		SetSpecialFrame(m_sv_hero_data, m_legend_frame);
	}

	// ヒーローの特殊枠のセット
	private void SetSpecialFrame(SvHeroData data, UITexture tex, bool is_large = false) {

		// A missing row or visual_id 0 hides the special frame texture. Otherwise is_large picks
		// the "_l_" file, and visual_id 12 gives "hero_frame_special_12.png".
		if (data == null || data.visual_id == 0) {
			tex.gameObject.SetActive(false);
			return;
		}
		string visual_id_str = string.Empty;
		if (is_large) {
			visual_id_str =  "Assets/Download/Textures/UI/HeroFrameSpecial/hero_frame_special_l_" + data.visual_id.ToString("00") + ".png"; 
		}
		else {
			visual_id_str = HERO_FRAME_SPECIAL + data.visual_id.ToString("00") + ".png"; 
		}
		
		// テクスチャ差し替え
		LoadAndSetTexture(visual_id_str, tex, true);
	}

	/// <summary>
	/// Loads the texture and sets it.
	/// </summary>
	/// <param name="path">Texture path.</param>
	/// <param name="tex">Tex.</param>
	/// <param name="is_active">If set to <c>false</c> the texture is darkened.</param>
	public void LoadAndSetTexture(string path, UITexture tex,bool is_active = true) {

		// テクスチャ差し替え
		tex.mainTexture = (Texture2D)ResourceLoader.Load(path);
		// Loading always shows the target texture.
		tex.gameObject.SetActive(true);
		// True resets the tint to opaque white; false halves the current tint, so repeated false
		// calls darken it further, e.g. 1 to 0.5 to 0.25.
		if (is_active) {
			tex.color = new Color(1f, 1f, 1f);
		}
		else{
			tex.color = new Color(tex.color.r / 2f,tex.color.g / 2f,tex.color.b / 2f);
		}
	}
	/// <summary>
	/// Derives the awakening state from master data with HeroUtil.IsAwoken and uses job level 0;
	/// Extend_SetShipFrame calls it to restore the hero frame.
	/// </summary>
	private void SetHeroFrame()
	{		
		bool is_awoken = HeroUtil.IsAwoken(m_sv_hero_data.id);
		SetHeroFrame(is_awoken);
	}
	
	// 転職レベルの設定
	public void SetJobLevel(int job_level)
	{
		// The label is shown only for job levels above zero, but its text is updated in every
		// case.
		m_job_level_label.gameObject.SetActive( job_level > 0 );
		m_job_level_label.text = HeroUtil.GetHeroJobLevelStr(job_level);
	}

	// 旅パラメータによる強化表示 テキストピックアップ
	private void SetTravelPoint(int hero_id, int add_item, float add_exp, float add_param)
	{
		// A null or empty text list hides both the root and the effect, so passing all zeros, as
		// SetNone and SetDefeat do, is used to clear the display.
		List<string> ret_list = HeroUtil.GetTravelPointTextList(hero_id,add_item,add_exp,add_param);
		if(ret_list != null && ret_list.Count > 0)
		{
			m_travel_point_eff.SetActive(true);
			m_travel_point_root.SetActive(true);
			m_travel_point_label.SetText(ret_list);

		}
		else{
			m_travel_point_root.SetActive(false);
			m_travel_point_eff.SetActive(false);
		}

	}

	// 旅パラメータによる強化表示 4種ピックアップ
	public void SetTravelPointText(List<string> text)
	{
		// 表示するものとテキストが何かしらあるなら
		if(text != null && text.Count > 0)
		{
			// エフェクトを切り替える
			if(m_travel_point_root.activeSelf == false)
			{
				// The effect is switched on only when the root was hidden, so a label that is
				// already showing just gets new text; an empty list changes nothing here.
				m_travel_point_eff.SetActive(true);
				m_travel_point_root.SetActive(true);
			}
			m_travel_point_label.SetText(text);
		}

	}

	public void SetActiveHeroFrame(bool active)
	{
		m_hero_type_frame.gameObject.SetActive(active);
		m_hero_type_icon.gameObject.SetActive(active);
	}

	// レベルをセットする
	private void SetHeroLevel()
	{
		if( BaseDataManager.GetBaseData().heroRarityList.ContainsKey(m_user_hero_data.rarity) )
		{
			// The level cap comes from the rarity table; if the rarity is missing, the cap is 0,
			// so every non-negative level is drawn as capped.
			SvHeroRarityData sv_rarity = BaseDataManager.GetBaseData().heroRarityList[ m_user_hero_data.rarity ];
			SetHeroLevel(m_user_hero_data.level,sv_rarity.levelcap);
		}
		else
		{
			SetHeroLevel(m_user_hero_data.level,0);
		}
	}

	// レベルをセットする
	private void SetHeroLevel(int level, int max_level)
	{
		m_hero_level.gameObject.SetActive(true);
		// Reaching the cap gives a red outline, e.g. level 50 with cap 50; below the cap the
		// outline is black.
		if (level >= max_level)
		{
			m_hero_level.effectColor = Color.red;
		}
		else
		{
			m_hero_level.effectColor = Color.black;
		}

		// Needs an NGUIColorInheritance on the same GameObject to push the new effect colour to
		// the label.
		NGUIColorInheritance color_inheritance = GetComponent<NGUIColorInheritance>();
		color_inheritance.UpdateEffectColor(m_hero_level);
		color_inheritance.ForceUpdateColor();

		// The localized COMMON_ICON_LEVEL string is used as the format with the level as argument;
		// Level records the same number.
		string format = Localization.Get("COMMON_ICON_LEVEL");
		m_hero_level.text = string.Format(format, level);
		this.Level = level;
	}

	public void SetActiveHeroLevel(bool active)
	{
		m_hero_level.gameObject.SetActive(active);
	}

	//==========================================
	// パブリック関数
	//==========================================

	// 設定なし状態
	public void SetNone()
	{
		// Drops both data references, hides the widgets and overlays, and clears the travel text
		// through SetTravelPoint with zeros.
		SetDataNull();
		SetWidgetsHeroSetState(false);
		// Going through the property hides the marker of the current mode; both markers are then
		// hidden directly as well.
		SelectedNum = 0;
		m_selected_multi.gameObject.SetActive(false);
		m_selected_single.gameObject.SetActive(false);
		m_lock.gameObject.SetActive(false);	
		m_leader_icon.gameObject.SetActive(false);
		m_gauge_hp.gameObject.SetActive(false);
		m_gauge_skill.gameObject.SetActive(false);
		SetTravelPoint(0,0,0.0f,0.0f);
		SetActiveRental(false);
		SetActiveRentalUseNum(false);
	}

	
	/// <summary>
	/// ユーザーのヒーローを設定する
	/// </summary>
	/// <param name="user_hero_data">ユーザー情報群</param>
	/// <param name="is_awoken">覚醒しているかどうか</param>
	/// <param name="add_item">追加アイテムのID 追加アイテムがない場合は０で</param>
	/// <param name="add_param">追加アイテムで上昇するパラメータ倍率</param>
	public void SetHero(SvUserHeroData user_hero_data, bool is_awoken, int add_item = 0, float add_exp = 0, float add_param = 0, bool is_button = true)
	{
		// Each call resets the button style, the defeat mark and the gauges before anything
		// hero-specific; a null record falls through to SetNone.
		SetButtonStyle(is_button);
		m_defeat_obj.gameObject.SetActive(false);
		m_gauge_hp.gameObject.SetActive(false);
		m_gauge_skill.gameObject.SetActive(false);

		if( user_hero_data != null )
		{
			//ヒーローデータを反映
			SetHeroData(user_hero_data.hero_id);

			//ユーザーのヒーローデータを保存
			m_user_hero_data = user_hero_data;

			// Texture, stars and frame need both m_sv_hero_data and m_user_hero_data, which are
			// assigned above.
			SetWidgetsHeroSetState(true);

			//ユーザーのヒーローデータを反映
			SetHeroTex(user_hero_data.hero_id, is_awoken);
				
			SetRarityStars();
			SetHeroFrame(is_awoken, user_hero_data.job_level);
			SetJobLevel(user_hero_data.job_level);
			SetTravelPoint(user_hero_data.hero_id,add_item,add_exp,add_param);
			
			// レンタル
			SetRental(user_hero_data.rental);

			// ロック
			m_lock.gameObject.SetActive(user_hero_data.is_locked == 1);

			// リーダー指定時設定
			m_leader_icon.gameObject.SetActive( user_hero_data.is_leader == 1 );
			// The plain leader sprite is set even when the icon stays hidden, which replaces any
			// guild sprite left by SetHeroGuild.
			m_leader_icon.spriteName = IconLeader;


			// Same cap lookup as SetHeroLevel(): a missing rarity gives cap 0.
			if( BaseDataManager.GetBaseData().heroRarityList.ContainsKey(user_hero_data.rarity) )
			{
				SvHeroRarityData sv_rarity = BaseDataManager.GetBaseData().heroRarityList[ user_hero_data.rarity ];
				SetHeroLevel(user_hero_data.level,sv_rarity.levelcap);
			}
			else
			{
				SetHeroLevel(user_hero_data.level,0);
			}
		}
		else{
			SetNone();
		}
	}

	/// <summary>
	/// Shows a hero from its id alone. The user record is cleared, stars use the master initial
	/// rarity, the frame uses job level 0, and the level cap defaults to 1 when no master row
	/// exists.
	/// </summary>
	public void SetHero( int hero_id, int level, bool awoken, int add_item = 0, float add_exp = 0, float add_param = 0, bool is_button = true)
	{
		SetButtonStyle(is_button);
		m_defeat_obj.gameObject.SetActive(false);
		m_gauge_hp.gameObject.SetActive(false);
		m_gauge_skill.gameObject.SetActive(false);

		//ヒーローデータを反映
		SetHeroData(hero_id);
		m_user_hero_data = null;

		SetWidgetsHeroSetState(true);

		//ユーザーのヒーローデータを反映
		SetHeroTex(hero_id, awoken);
		
		if(m_sv_hero_data != null)
		{
			SetRarityStars(m_sv_hero_data.init_rarity, 0);
		}
		
		SetHeroFrame(awoken, 0);

		int level_cap = 1;
		if(m_sv_hero_data != null)
		{
			// The rarity row is fetched by the hero's initial rarity, and a null row keeps the
			// default cap.
			SvHeroRarityData rarity = BaseDataManager.GetBaseData().heroRarityList[m_sv_hero_data.init_rarity];
			if( rarity != null )
			{
				level_cap = rarity.levelcap;
			}
		}		
		SetHeroLevel(level,level_cap);
		SetTravelPoint(hero_id,add_item,add_exp,add_param);
	}
	
	/// <summary>
	/// Like the id-based overload, but rarity and job level come from the caller, add_param is
	/// fixed at 0, and the leader icon follows the guild member status.
	/// </summary>
	public void SetHeroGuild( int hero_id, int level, int rarity, int job_level, bool awoken , int member_status, int add_item, float add_exp , bool is_button)
	{
		SetButtonStyle(is_button);
		m_defeat_obj.gameObject.SetActive(false);
		m_gauge_hp.gameObject.SetActive(false);
		m_gauge_skill.gameObject.SetActive(false);

		//ヒーローデータを反映
		SetHeroData(hero_id);
		m_user_hero_data = null;

		SetWidgetsHeroSetState(true);

		//ユーザーのヒーローデータを反映
		SetHeroTex(hero_id, awoken);
		
		SetRarityStars(rarity, job_level);
		SetHeroFrame(awoken, job_level);
		SetJobLevel(job_level);
		SetTravelPoint(hero_id,add_item,add_exp,0.0f);
		
		
		int level_cap = 1;
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
		if( rarity_data != null )
		{
			level_cap = rarity_data.levelcap;
		}
		SetHeroLevel(level,level_cap);

		SetGuildLeaderIcon(m_leader_icon, member_status);

	}

	/// <summary>
	/// Static, so any leader sprite can be set: status 1 shows the guild leader sprite, 2 the
	/// sub-leader sprite, and any other value hides it.
	/// </summary>
	public static void SetGuildLeaderIcon( UISprite leader_icon, int member_status)
	{
		if(member_status == 1)
		{
			leader_icon.gameObject.SetActive(true);
			leader_icon.spriteName = IconLeaderGuild;
		}
		else if(member_status == 2)
		{
			leader_icon.gameObject.SetActive(true);
			leader_icon.spriteName = IconLeaderGuildSub;
		}else
		{
			leader_icon.gameObject.SetActive(false);
		}
	}


	// マックス覚醒状態で初期レア度のイラストの状態で表示する
	public void SetHeroMax( int hero_id , bool is_button)
	{
		// Always uses the awakened texture and frame and the initial rarity. Heroes that can
		// change job get the high-grade job level from define data; others get 0.
		SetButtonStyle(is_button);
		m_defeat_obj.gameObject.SetActive(false);
		m_gauge_hp.gameObject.SetActive(false);
		m_gauge_skill.gameObject.SetActive(false);
		SetHeroData(hero_id);
		m_user_hero_data = null;
		SetWidgetsHeroSetState(true);
		SetHeroTex(hero_id, true);

		int init_rarity = HeroUtil.GetInitRarity(hero_id);
		int job_level = 0;
		if (HeroUtil.CanJobChange(hero_id) == true) {
			job_level = (int)BaseDataManager.GetDefineData(DefineDataType.JOB_CHANGE_HIGH_GRADE_LEVEL);
		}
		
		SetRarityStars(init_rarity, job_level);
		SetHeroFrame(true, job_level);
		SetJobLevel(job_level);
		SetTravelPoint(0,0,0.0f,0.0f);

		// 初期レア度のレベルキャップを設定
		int init_rarity_level_cap = 1;
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[init_rarity];
		if( rarity_data != null )
		{
			init_rarity_level_cap = rarity_data.levelcap;
		}
		// Current level and cap are both the initial rarity's cap, so the label always shows the
		// capped red outline, e.g. cap 40 shows level 40 in red.
		SetHeroLevel(init_rarity_level_cap, init_rarity_level_cap);
	}


	//ヒーローが撃破済みか
	public void SetDefeat()
	{
		// Shows the defeat mark, drops the button style and clears the travel-point text.
		m_defeat_obj.gameObject.SetActive(true);
		SetButtonStyle(false);
		SetTravelPoint(0,0,0.0f,0.0f);
	}

	//HPとスキルゲージをセットする
	public void SetHPSkill(float hp, float skill)
	{
		// NGUI slider values run from 0 to 1, so hp and skill are expected as fractions.
		m_gauge_hp.gameObject.SetActive(true);
		m_gauge_hp.value = hp;
		m_gauge_skill.gameObject.SetActive(true);
		m_gauge_skill.value = skill;
		SetTravelPoint(0,0,0.0f,0.0f);
	}

	/// <summary>
	/// フレンドのヒーロー配置
	/// </summary>
	/// <param name="friend">Friend.</param>
	public void SetFriendHero(SvFriendProfileData friend, int add_item, float add_exp, float add_param, bool is_button = true) {

		// A user record is built locally from the friend profile so that the normal SetHero path
		// can draw it.
		m_user_hero_data = new SvUserHeroData();
		m_user_hero_data.rarity = friend.hero_rarity;
		m_user_hero_data.level = friend.hero_level;
		m_user_hero_data.job_level = friend.hero_job_level;
		m_user_hero_data.hero_id = friend.hero_id;
		m_user_hero_data.hp = friend.hero_hp;
		m_user_hero_data.atk = friend.hero_atk;
		m_user_hero_data.cannon_interval = friend.hero_cannon_interval;
		m_user_hero_data.cannon_skill = friend.hero_cannon_skill;
		m_user_hero_data.user_hero_id = -1;

		// The profile's awakening value is cast to HeroAwakeningTypeDef before being tested.
		bool awoken = HeroUtil.IsAwoken( (HeroAwakeningTypeDef)friend.hero_awakening );
		SetHero( m_user_hero_data, awoken, add_item, add_exp, add_param, is_button );
		// Only this method sets IsFriend to true; the other setters leave it unchanged.
		IsFriend = true;

	}

	//==========================================
	// 拡張用関数
	//==========================================

	// ヒーロー情報ウィンドウの拡張
	public void Extend_OpenHeroInfo(bool by_long_push, bool enable_lock_button = true)
	{
		// Reuses the component if one is attached, so repeated calls only overwrite its settings.
		HeroIconExtend_HeroInfo extend = gameObject.GetComponent<HeroIconExtend_HeroInfo>();
		if(extend == null)
		{
			extend = gameObject.AddComponent<HeroIconExtend_HeroInfo>();
		}
		extend.openByLongPush = by_long_push;
		extend.enableLockButton = enable_lock_button;
		// When the window closes, the lock mark is refreshed from the stored record and any
		// unable-select extension is re-enabled and applied again.
		extend.onCloseHeroWindow = () => {
			if (m_user_hero_data != null) {
				m_lock.gameObject.SetActive(m_user_hero_data.is_locked == 1);
				var unableSelect = gameObject.GetComponent<HeroIconExtend_UnableSelect>();
				if (unableSelect != null) {
					unableSelect.enabled = true;
					unableSelect.Apply();
				}
			}
		};
	}

	// ヒーロー情報　短縮ウィンドウの拡張
	public void Extend_OpenSimpleHeroInfo(bool by_long_push)
	{
		// Shares one component with the no-button variant, so the later call decides whether the
		// confirm button appears.
		HeroIconExtend_SimpleHeroInfo extend = gameObject.GetComponent<HeroIconExtend_SimpleHeroInfo>();
		if(extend == null)
		{
			extend = gameObject.AddComponent<HeroIconExtend_SimpleHeroInfo>();
		}
		extend.openByLongPush = by_long_push;
		extend.windowWithConfirmButton = true;
	}

	// ヒーロー情報　短縮ウィンドウの拡張 ボタン無し
	public void Extend_OpenSimpleHeroInfoNoButton(bool by_long_push)
	{
		HeroIconExtend_SimpleHeroInfo extend = gameObject.GetComponent<HeroIconExtend_SimpleHeroInfo>();
		if(extend == null)
		{
			extend = gameObject.AddComponent<HeroIconExtend_SimpleHeroInfo>();
		}
		extend.openByLongPush = by_long_push;
		extend.windowWithConfirmButton = false;
	}

	/// <summary>
	/// イラスト帳の状態で開く
	/// </summary>
	/// <param name="by_long_push">If set to <c>true</c> by long push.</param>
	public void Extend_OpenPictureBook(bool by_long_push)
	{
		// Reuses or adds the picture-book extension and sets only its long-press flag.
		HeroIconExtend_PictureBook extend = gameObject.GetComponent<HeroIconExtend_PictureBook>();
		if(extend == null)
		{
			extend = gameObject.AddComponent<HeroIconExtend_PictureBook>();
		}
		extend.openByLongPush = by_long_push;
	}

	// ヒーロー選択不可能のやつ
	public void Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation situation)
	{
		// Situation None disables the extension; any other situation enables it and applies it at
		// once.
		HeroIconExtend_UnableSelect extend = gameObject.GetComponent<HeroIconExtend_UnableSelect>();
		if(extend == null)
		{
			extend = gameObject.AddComponent<HeroIconExtend_UnableSelect>();
		}

		extend.situation = situation;
		if(situation == HeroIconExtend_UnableSelect.Situation.None)
		{
			extend.enabled = false;
		}
		else{
			extend.enabled = true;
			extend.Apply();
		}

	}

	// 明示的に選択できない状態のチェックを行う
	public void Extend_UnableSelect_Refresh()
	{
		// Re-enables the extension and applies it again with whatever situation it already holds.
		HeroIconExtend_UnableSelect extend = gameObject.GetComponent<HeroIconExtend_UnableSelect>();
		if(extend == null)
		{
			extend = gameObject.AddComponent<HeroIconExtend_UnableSelect>();
		}
		extend.enabled = true;
		extend.Apply();
	}


	/// <summary>
	/// シップの組み合わせのフレームに設定
	/// </summary>
	/// <param name="ship_data">Ship data.</param>
	public void Extend_SetShipFrame(ClShipData ship_data)
	{
		// With no ship, the normal hero frame is restored. With a ship, the type icon shows the
		// ship category and is moved under the frame's parent, then the icon is shown and the
		// frame hidden.
		if(ship_data == null)
		{
			// ヒーローフレーム
			SetHeroFrame();
		}
		else{
			// シッフアイコンをセット
			m_hero_type_icon.spriteName = ship_data.category_icon_name;
			m_hero_type_icon.gameObject.transform.parent = m_hero_type_frame.gameObject.transform.parent;

			// アクティブの調整
			m_hero_type_icon.gameObject.SetActive(true);
			m_hero_type_frame.gameObject.SetActive(false);

		}

	}

	/// <summary>
	/// 新アイコン可視不可視
	/// </summary>
	/// <param name="active">If set to <c>true</c> active.</param>
	public void SetActiveNewIcon(bool active) {
		m_new_icon_root.gameObject.SetActive(active);
	}

	/// <summary>
	/// 制覇消費ポイント可視不可視
	/// </summary>
	/// <param name="active">If set to <c>true</c> active.</param>
	public void SetActiveConquestUseNum(bool active) {
		// Besides showing the conquest point, this moves the travel-point root to y 23 when shown
		// or y 38 when hidden.
		m_conquest_point.gameObject.SetActive(active);
		Vector3 vec = m_travel_point_root.transform.localPosition;
		if (active == true) {
			vec.y = 23;
		}
		else {
			vec.y = 38;
		}
		m_travel_point_root.transform.localPosition = vec;
	}

	/// <summary>
	/// 制覇　消費ポイントをセット
	/// </summary>
	/// <param name="use_num">Use number.</param>
	public void SetConquestUseNum(int use_num) {
		
		// A positive count uses the normal key and zero or below uses the OVER key, as in
		// SetRentalUseNum.
		string localize_key = (0 < use_num) ? "CONQUEST_BATTLES_ATTACK_ICON_USE_CNT" : "CONQUEST_BATTLES_ATTACK_ICON_USE_CNT_OVER";
		m_conquest_point_label.text = string.Format(Localization.Get(localize_key), use_num);
	}

	/// <summary>
	/// 制覇専用アイコン特攻テキストを表示
	/// </summary>
	public void SetConquestBattleSpecialEffectText() {

		// 制覇ヒーローをチェック
		int term_id = UserDataManager.Conquest.term_id;
		// For the current term, each effect row that matches this hero adds one line per rate
		// above 1. For example, rate_hp 1.5 adds an HP line while rate_atk 1 adds nothing. The
		// lines are shown only if at least one was added.
		List<SvConquestBattleHeroEffect> used_effect = BaseDataManager.GetConquestBattleHeroEffect(term_id);
		List<string> effect_list = new List<string>();

		if (used_effect != null) {
			foreach (var e in used_effect) {
				// 表示中のキャラと一致すれば効果テキストを追加
				if (e.hero_id == m_sv_hero_data.id) {
					if (1 < e.rate_hp) {
						effect_list.Add(string.Format(Localization.Get("REGULATION_BATTLE_WINDOW_PARAM_UP_HP"), e.rate_hp));
					}

					if (1 < e.rate_atk) {
						effect_list.Add(string.Format(Localization.Get("REGULATION_BATTLE_WINDOW_PARAM_UP_ATK"), e.rate_atk));
					}

					if (1 < e.rate_cnn_skill) {
						effect_list.Add(string.Format(Localization.Get("REGULATION_BATTLE_WINDOW_PARAM_UP_CANNON_SKILL"), e.rate_cnn_skill));
					}

					if (1 < e.rate_cnn_interval) {
						effect_list.Add(string.Format(Localization.Get("REGULATION_BATTLE_WINDOW_PARAM_UP_CANNON_INTERVAL"), e.rate_cnn_interval));
					}

				}
			}

			if (0 < effect_list.Count) {
				SetTravelPointText(effect_list);
			}
		}
	}
}

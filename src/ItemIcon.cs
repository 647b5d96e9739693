/*
 * Draws an item icon from server item data. A setter records the category, id and count, loads the
 * client item data for that category, and then picks a texture and category sprite by category. It
 * also writes the count label, applies the frame, and switches between the normal, training and
 * job-change layouts. Counts show as "×" and the number only when client data was found. Two
 * add-on components extend the icon: one opens an item info window on a click or long press, and
 * the other blocks or greys the icon for selection situations given as bit flags.
 */
using System;
using UnityEngine;

/* アイテムアイコン */
public class ItemIcon : IconBase 
{
	/// <summary>
	/// Width of one training-item rarity star; the rarity sprite is widened to rarity times this,
	/// so rarity 3 gives 96.
	/// </summary>
	private const int RARITY_STAR_WIDTH = 32;

	#region 定数
	// ハイブリッド画像
	public const string ITEM_ICON_HYBRID = "item_icon_itemset";
	// 素材のアイコン画像置き場
	public const string ITEM_ICON_TEX_PATH = "Assets/Download/Textures/Item/S/";
	// 転職素材のアイコンスプライト
	public const string ITEM_ICON_JOB_CHANGE_MATERIAL = "item_icon_job_item";
	#endregion
	#region external resource binding.
	// ボタン ルート オブジェクト
	[SerializeField]
	protected GameObject m_btn_root;
	// カテゴリ画像
	[SerializeField]
	protected UISprite m_spr_category;
	// ハイブリッド画像用 白黒背景

	[SerializeField]
	protected GameObject m_root_normal;
	// ボタン個数
	[SerializeField]
	protected UILabel m_btn_num;
	[SerializeField]
	protected UISprite m_unit_type;
	[SerializeField]
	protected UISprite m_unit_frame;

	[SerializeField]
	protected UILabel m_common_label;

	[SerializeField]
	protected UISprite m_frame;

	[SerializeField]
	protected GameObject m_root_animal;
	[SerializeField]
	protected UISprite m_animal_rarity;
	[SerializeField]
	protected UILabel m_animal_num;

	[SerializeField]
	protected GameObject m_root_job_change_rarity;
	[SerializeField]
	protected UISprite m_job_change_rarity_stars;

	[SerializeField]
	protected GameObject m_job_change_require_base;
	[SerializeField]
	protected UILabel m_job_change_require_label;

	[SerializeField]
	protected UILabel m_job_change_num;
	#endregion
	#region member variables.
	private SvItemData m_sv_item_data = null;
	private ClItemData m_cl_item_data = null;

	/// <summary>
	/// Main texture size captured in Awake; SetIconSprite restores the texture to it before drawing
	/// each item.
	/// </summary>
	int def_tex_width = 0;
	int def_tex_height = 0;
	/// <summary>
	/// Laid-out width of the job-change star row, used as the width of one star: job-change and
	/// legend rows become a count times this.
	/// </summary>
	int init_job_change_rarity_star_width = 0;
	#endregion
	#region properties.
	public override IconType IconType
	{
		get
		{
			return IconType.Item;
		}
	}

	public SvItemData SvData { get{ return m_sv_item_data; } }

	public ClItemData ClData { get{ return m_cl_item_data; } }

	#endregion
	#region mono methods.
	protected override void Awake()
	{
		base.Awake ();

		// 初期表示画像サイズ
		def_tex_height = m_main_texture.height;
		def_tex_width  = m_main_texture.width;
		init_job_change_rarity_star_width       = m_job_change_rarity_stars.width;
	}
	#endregion
	#region setter.
	/* アイテム情報を設定 */
	public virtual void SetItem( SvItemData item_data )
	{
		m_sv_item_data = item_data;
		SetItem(item_data.category, item_data.id, item_data.num );
	}

	/* アイテム情報を設定 */
	public virtual void SetItem( int item_category, int id, int num )
	{
		// An item set earlier is kept only when it matches, so the overload above keeps its own
		// data while a reused icon gets data for the new item.
		if( m_sv_item_data == null || m_sv_item_data.category != item_category || m_sv_item_data.id != id || m_sv_item_data.num != num )
		{
			m_sv_item_data = new SvItemData();
			m_sv_item_data.category = item_category;
			m_sv_item_data.id = id;
			m_sv_item_data.num = num;
		}
		// SetData must run first: SetButton, SetFrame and SetIconSprite all read m_cl_item_data,
		// and no frame is set if it is null.
		SetData( item_category );
		SetButton( num );
		SetFrame( m_cl_item_data != null ? m_cl_item_data.item_icon_frame : null );
		// SetOtherItem reads m_sv_item_data.category rather than the argument; this holds because
		// the block above has just stored the matching data.
		SetOtherItem( num, id);
		
		// Legend crews reuse the job-change star row with legend stars, so it must run after
		// SetOtherItem, which would otherwise hide that row.
		if (item_category == ItemDef.CREW_LEGEND)
		{
			// Passing false selects the plain legend star sprite rather than the job-change one.
			SetCrewLengend(false, num);
		}
	}

	/* アイテムと獲得データを設定 */
	public virtual void SetItem( SvQuestRewardData item_data )
	{
		// Only the reward's category, id and count are passed on; the bonus status is left to
		// subclasses.
		SetItem( item_data.reward_data.category, item_data.reward_data.id, item_data.reward_data.num );
	}

	/* アイテムとログインボーナスデータを設定 */
	public virtual void SetItem( SvLoginBonus item_data, bool today, bool rare )
	{
		// The first reward is recorded only when the icon holds no item yet; an icon that already
		// has data keeps it and draws from it. reward_list must not be empty.
		if( m_sv_item_data == null )
		{
			m_sv_item_data = new SvItemData();
			m_sv_item_data.category = item_data.reward_list[0].category;
			m_sv_item_data.id = item_data.reward_list[0].id;
			m_sv_item_data.num = item_data.reward_list[0].num;
		}
		// Unlike the general setter, this path sets no button count, frame or icon sprite.
		// SetOtherItem gets a count of 1, so the training or job-change count reads "×1".
		SetData( SvData.category );

		SetOtherItem( 1, SvData.id );
		
		if (SvData.category == ItemDef.CREW_LEGEND)
		{
			SetCrewLengend(false, m_sv_item_data.num);
		}
	}

	/* テスト用 アイテム情報を設定 */
	public void SetMaterialTest()
	{
		SetItem( ItemDef.JOB_CHANGE_MATERIAL, 0, 1 );
	}

	/* データ設定 */
	protected void SetData( int item_category )
	{
		// Category -1 clears the client data, which makes GetItemNum return empty and sends
		// SetIconSprite to its hybrid fallback image.
		if( item_category == -1 )
		{
			m_cl_item_data = null;
			return;
		}

		// Looked up by category alone, so every item in a category shares the same icon name and
		// frame.
		m_cl_item_data = DataTableManager.GetData<ClItemData>( item_category );
	}

	/* ボタン設定 */
	private void SetButton( int num )
	{
		SetIconSprite();
		// With client data found, num 5 gives "×5".
		m_btn_num.text = GetItemNum(num);
	}

	/* フレーム設定 */
	private void SetFrame( string frame )
	{	
		// A null or empty name leaves the current frame sprite as it was.
		if ( string.IsNullOrEmpty(frame) ) { return; }
		// Unity's overloaded bool check, so a destroyed frame widget is skipped as well as a
		// missing one.
		if ( !m_frame ) { return; }
		m_frame.spriteName = frame;
	}

	/// <summary>
	/// Rewrites every count label from the stored item's num, for example after SvData.num has
	/// changed; an item must already be set.
	/// </summary>
	public void UpdateNum()
	{
		m_btn_num.text = GetItemNum();
		if (m_animal_num != null)
		{
			m_animal_num.text = GetItemNum();
		}
		if (m_job_change_num != null)
		{
			m_job_change_num.text = GetItemNum();
		}
	}

	public void SetGeneralCaption(string caption)
	{
		if( m_common_label != null )
		{
			// Only the exact empty string hides the label; null goes to the else branch and is
			// assigned as text.
			if( caption == string.Empty) {
				m_common_label.gameObject.SetActive( false );
			} else {
				m_common_label.gameObject.SetActive( true );
				m_common_label.text = caption;
			}
		}
	}

	protected void SetOtherItem(int num, int id)
	{
		// Training wins: job_change can only be true for non-training categories, so exactly one
		// of the three roots below ends up active.
		bool animal = ItemUtil.IsTrainingItem(m_sv_item_data.category);
		bool job_change = !animal && JobChangeUtil.IsJobChangeItem(m_sv_item_data.category);

		m_root_animal.SetActive(animal);
		m_root_job_change_rarity.SetActive(job_change);
		m_root_normal.SetActive(!animal && !job_change);

		if (animal)
		{
			SetTrainingItem(num, id);
		}
		else if (job_change)
		{
			SetJobChangeItem(num, id);
		}
	}

	protected void SetTrainingItem(int num, int id)
	{
		if (m_root_animal != null)
		{
			if (m_animal_rarity != null)
			{
				// Rarity 3 gives a width of 3 × 32 = 96.
				m_animal_rarity.width = ItemUtil.GetTrainingItemRarity(m_sv_item_data.category, id) * RARITY_STAR_WIDTH;
			}

			if (m_animal_num != null)
			{
				m_animal_num.text = GetItemNum(num);
			}
		}
	}

	protected void SetJobChangeItem(int num, int id)
	{
		if (m_job_change_rarity_stars != null)
		{
			SvItemJobChangeData item_data = BaseDataManager.GetSvItemJobChangeData(id);
			// If the row was 30 wide in the prefab, rarity 4 makes it 120. The job-change data for
			// id must exist.
			m_job_change_rarity_stars.width = item_data.rarity * init_job_change_rarity_star_width;
		}

		if (m_job_change_num != null)
		{
			m_job_change_num.text = GetItemNum(num);
		}
	}

	/// <summary>
	/// Hides the count button, shows the category sprite with an empty name, and turns on the star
	/// row with legend stars, one per unit of the item id.
	/// </summary>
	private void SetCrewLengend(bool is_uniq, int num)
	{
		m_btn_num.gameObject.SetActive(false);
		m_spr_category.gameObject.SetActive(true);
		m_spr_category.spriteName = string.Empty;

		m_root_job_change_rarity.SetActive(true);
		if (m_job_change_rarity_stars != null)
		{
			m_job_change_rarity_stars.spriteName = is_uniq ? "icon_rarity_legend_jc" : "icon_rarity_legend";
			// Id 3 gives three star widths.
			m_job_change_rarity_stars.width = m_sv_item_data.id * init_job_change_rarity_star_width;
		}

		if (m_job_change_num != null)
		{
			m_job_change_num.text = GetItemNum(num);
		}
	}

	/* アイコン画像設定  */
	protected void SetIconSprite()
	{
		// The branches below test the category in order, and the first match decides the texture
		// and overlay.
		int category = m_sv_item_data.category;
		int id = m_sv_item_data.id;

		// 画像サイズを元に戻す
		if( m_main_texture.width != def_tex_width )
		{
			m_main_texture.width = def_tex_width;
		}
		if( m_main_texture.height != def_tex_height )
		{
			m_main_texture.height = def_tex_height;
		}

		// スプライト初期化
		if( m_unit_type != null )
		{
			// Type and frame overlays are hidden first so only the hero branch shows them;
			// m_unit_frame is only touched when m_unit_type exists.
			m_unit_type.gameObject.SetActive( false );
			m_unit_frame.gameObject.SetActive( false );
		}

		// キャラクチェンジリング
		if( ItemUtil.IsHeroExchangeableItem(category) ){

			// クルーはクルーチェンジリング
			string tex_path = HeroUtil.GetTexturePath( id, CharacterData.CHARA_TEX_SIZE.S_SIZE);
			SetTexture( tex_path );
			m_spr_category.gameObject.SetActive( true );
			// Needs client data from SetData, since the overlay uses its item icon name.
			m_spr_category.spriteName = m_cl_item_data.item_icon_name;

			if( m_unit_type != null ){
				m_unit_type.spriteName = HeroUtil.GetHeroTypeIconName( id, HeroUtil.IsAwoken(id) );
				m_unit_type.gameObject.SetActive( true );
				m_unit_frame.spriteName = HeroUtil.GetHeroIconShipFrameName(id);
				m_unit_frame.gameObject.SetActive( true );
			}
		}
		// 艦船は完成艦
		else if( category == ItemDef.SHIP )
		{
			string tex_path = ShipBase.GetShipTexturePath( id, 1 );
			SetTexture( tex_path );
			m_spr_category.gameObject.SetActive( false );
		}
		// 設計図の場合は設計上の艦船画像を表示
		else if( ItemUtil.IsShipDesignDrawing( category ) )
		{
			// Design drawings use ship texture category 1 unless they are advanced (10) or super
			// (16) design drawings.
			int category_id = 1;
			switch( category )
			{
				case ItemDef.SHIP_ADVANCED_DESIGN_DRAWING:
					category_id = 10;
					break;
				case ItemDef.SHIP_SUPER_DESIGN_DRAWING:
					category_id = 16;
					break;
			}
			string tex_path = ShipBase.GetShipTexturePath( id, category_id );
			SetTexture( tex_path );
			m_spr_category.gameObject.SetActive( true );
			m_spr_category.spriteName = m_cl_item_data.item_icon_name;
		}
		// ガチャチケ
		else if( category == ItemDef.GACHA_TICKET )
		{
			// When no ticket data is found, the texture and category sprite from the previous draw
			// are left unchanged.
			SvItemGachaTicketData gacha_item_data = BaseDataManager.GetGachaTicketData( category, id );
			if( gacha_item_data != null ){
				string path = ITEM_ICON_TEX_PATH + gacha_item_data.icon_name;
				SetTexture( path );
				m_spr_category.gameObject.SetActive( false );
			}
		}
		// 転職アイテム（提督専用とかも全部同じアイコン使ってた）
		else if( JobChangeUtil.IsJobChangeItem(category) )
		{
			SvItemJobChangeData each_data = BaseDataManager.GetSvItemJobChangeData( id );
			string path = ITEM_ICON_TEX_PATH + each_data.icon_name;
			SetTexture( path );
			m_spr_category.gameObject.SetActive( true );
			m_spr_category.spriteName = ITEM_ICON_JOB_CHANGE_MATERIAL;
		}
		// 屋外
		else if( ItemUtil.IsTrainingItem( category ) )
		{
			// Starts from the hybrid image and switches to the training item's own small icon when
			// its data exists.
			string path = ITEM_ICON_TEX_PATH + ITEM_ICON_HYBRID + ".png";
			SvItemTrainingData each_data = BaseDataManager.GetItemTraningData( category, id );
			if( each_data != null )
			{
				path = ITEM_ICON_TEX_PATH + each_data.icon_s_name + ".png";
			}
			SetTexture( path );
			m_spr_category.gameObject.SetActive( false );
		}
		else if( category == ItemDef.KEY )
		{
			SvItemKeyData key_data = BaseDataManager.GetItemKeyData(id);
			string path = ITEM_ICON_TEX_PATH + key_data.icon_name;
			SetTexture( path );
			m_spr_category.gameObject.SetActive( false );
		}
		else if( category == ItemDef.QUEST_UNLOCK )
		{
			SvItemQuestUnlockData key_data = BaseDataManager.GetItemQuestUnlockData(id);
			// As with gacha tickets, missing data leaves the previous texture in place.
			if( key_data != null ){
				string path = ITEM_ICON_TEX_PATH + key_data.icon_name;
				SetTexture( path );
				m_spr_category.gameObject.SetActive( false );
			}
		}
		else if( category == ItemDef.EXCHANGE_POINT )
		{
			SvItemExchangePointData key_data = BaseDataManager.GetItemExchangePointData(id);
			string path = ITEM_ICON_TEX_PATH + key_data.icon_name;
			SetTexture( path );
			m_spr_category.gameObject.SetActive( false );
		}
		else
		{
			// Fallback for all other categories: the client data's icon name, or the hybrid image
			// when the category lookup found nothing.
			string path;
			if( m_cl_item_data == null )
			{
				path = ITEM_ICON_TEX_PATH + ITEM_ICON_HYBRID + ".png";
			}
			else
			{
				path = ITEM_ICON_TEX_PATH + m_cl_item_data.item_icon_name + ".png";
			}
			SetTexture( path );
			m_spr_category.gameObject.SetActive( false );
		}
	}

	/* アイテムの個数を取得  */
	protected string GetItemNum(int num)
	{
		// Without client data the count label is empty rather than "×n".
		if( m_cl_item_data == null )
		{
			return string.Empty;
		}
		// A count of 12 gives "×12".
		return "×" + num;
	}

	/* アイテムの個数を取得  */
	protected string GetItemNum()
	{
		return GetItemNum(m_sv_item_data.num);
	}

	/* アイテムの個数を取得  */
	protected string GetItemNum(SvItemData item_data)
	{
		return GetItemNum(item_data.num);
	}
	#endregion
	#region control methods.

	/* 個数フラグ設定 */
	public void SetNoneNumFlag( bool flag )
	{
		// True shows the count labels and false hides them.
		m_btn_num.gameObject.SetActive( flag );
		if (m_animal_num != null)
		{
			m_animal_num.gameObject.SetActive( flag );
		}
		if (m_job_change_num != null)
		{
			m_job_change_num.gameObject.SetActive( flag );
		}
	}

	public void SetJobChangeRequireNumber(int own_num, int require_num)
	{
		m_job_change_require_base.SetActive(true);
		// Own 2 and required 5 give "2/5", coloured LessResource because the player is short; no
		// colour is applied otherwise.
		m_job_change_require_label.text = string.Empty + own_num + "/" + require_num;
		if (own_num < require_num)
		{
			ColorCode.ApplyColor_Label(m_job_change_require_label, ColorType.LessResource);
		}
	}

	public void Extend_UnableSelect(ItemIconExtend_UnableSelect.Situation situation)
	{
		// The component is added on first use, so repeated calls configure one instance.
		ItemIconExtend_UnableSelect ext = gameObject.GetComponent<ItemIconExtend_UnableSelect>();
		if (ext == null)
		{
			ext = gameObject.AddComponent<ItemIconExtend_UnableSelect>();
		}

		ext.situation = situation;
		// None only disables the component; Apply is not called.
		if (situation == ItemIconExtend_UnableSelect.Situation.None)
		{
			ext.enabled = false;
		}
		else
		{
			ext.enabled = true;
			ext.Apply();
		}
	}

	public void Extend_UnableSelect_Refresh()
	{
		ItemIconExtend_UnableSelect ext = gameObject.GetComponent<ItemIconExtend_UnableSelect>();
		if (ext == null)
		{
			ext = gameObject.AddComponent<ItemIconExtend_UnableSelect>();
		}
		// Re-runs Apply for the stored situation; Apply disables the component again if no flag
		// applies.
		ext.enabled = true;
		ext.Apply();
	}

	public void Extend_SimpleItemInfo(bool by_long_push, bool window_destroy_when_closed)
	{
		ItemIconExtend_SimpleItemInfo ext = gameObject.GetComponent<ItemIconExtend_SimpleItemInfo>();
		if (ext == null)
		{
			ext = gameObject.AddComponent<ItemIconExtend_SimpleItemInfo>();
		}
		ext.openByLongPush = by_long_push;
		// Same as the no-button variant except that the info window gets a confirm button.
		ext.windowWithConfirmButton = true;
		ext.windowDestroyWhenClose = window_destroy_when_closed;
	}

	public void Extend_SimpleItemInfoNoButton(bool by_long_push, bool window_destroy_when_closed)
	{
		ItemIconExtend_SimpleItemInfo ext = gameObject.GetComponent<ItemIconExtend_SimpleItemInfo>();
		if (ext == null)
		{
			ext = gameObject.AddComponent<ItemIconExtend_SimpleItemInfo>();
		}
		ext.openByLongPush = by_long_push;
		ext.windowWithConfirmButton = false;
		ext.windowDestroyWhenClose = window_destroy_when_closed;
	}

	public void SetCampaignDraw()
	{
		string comp = m_btn_num.text;
		// ApplyColor_String rewrites the text through ref, so this colours whatever count text is
		// already set.
		ColorCode.ApplyColor_String(ref comp, ColorType.CampaignNo);
		m_btn_num.text = comp;

		if (m_job_change_num != null)
		{
			comp = m_job_change_num.text;
			ColorCode.ApplyColor_String(ref comp, ColorType.CampaignNo);
			m_job_change_num.text = comp;
		}
	}
	#endregion
}

#region Extend
[RequireComponent(typeof(ItemIcon))]
public class ItemIconExtend_SimpleItemInfo : IconExtend
{
	public bool openByLongPush = true;
	public bool windowWithConfirmButton = false;
	public bool windowDestroyWhenClose = false;

	public Action onClosed = null;

	//open another item window.
	private ItemIcon target = null;
	/// <summary>
	/// The handler is chosen once at Start; changing openByLongPush later has no effect. Assigning
	/// the event replaces any handler already stored there.
	/// </summary>
	private void Start()
	{
		this.target = GetComponent<ItemIcon>();

		if (openByLongPush)
		{
			target.eventLongPush = (IconBase icon) =>
			{
				this.OpenItemInfo();
			};
		}
		else
		{
			target.eventClicked = (IconBase icon) =>
			{
				this.OpenItemInfo();
			};
		}
	}

	private void OpenItemInfo()
	{
		DataContainerWindowBase window = null;
		// Uses the icon's SvData at the moment of the press, so a reused icon shows its current
		// item.
		window = ItemInfoWindow.Create(target.SvData, true, windowWithConfirmButton, "Assets/Resources/Prefabs/Interfaces/Common/item_info_window.prefab");
		if (onClosed != null)
		{
			window.m_window.ClosedDelegate += onClosed;
		}

		if (windowDestroyWhenClose)
		{
			// The window is destroyed after it closes, after any onClosed handler added above.
			window.m_window.ClosedDelegate += () =>
			{
				window.DestroyWindow();
			};
		}
	}
}

[RequireComponent(typeof(ItemIcon))]
public class ItemIconExtend_UnableSelect : IconExtend_UnableSelect
{
	/// <summary>
	/// Situations combine as bits, so several can be set at once.
	/// </summary>
	[Flags]
	public enum Situation : int
	{
		None				  		= 0,
		ComposeConsumeSelect  		= 1 << 0,
		CantCompose 		  		= 1 << 1,
		ComposeNoMoreMaterial 		= 1 << 2,
		ComposeMonkeyLadyRarityLow 	= 1 << 3,
		GachaBoxLeftZero			= 1 << 4,
		OverFlow					= 1 << 5,
	}

	public Situation situation = Situation.None;

	public override void Apply()
	{
		bool res = false;

		// Each set flag is checked in the order the helper returns; the first one that applies
		// sets the state label and ends the loop.
		Situation[] vals = BitEnumExtension.BitEnum.ToEnumArray_enum32<Situation>(situation);
		foreach (Situation each in vals)
		{
			//don't have a material.
			if (each == Situation.ComposeNoMoreMaterial)
			{
				DisableButton();
				target.m_state_label.text = Localization.Get("ICON_NOMORE_MATERIAL");
				res = true;
				break;
			}
			//have other items.
			else if (each == Situation.ComposeConsumeSelect)
			{
				// Blocks only when the item count is zero; otherwise the loop moves on to the next
				// flag.
				if (((ItemIcon)this.target).SvData.num == 0)
				{
					DisableButton();
					target.m_state_label.text = Localization.Get("ITEM_ICON_NO_ITEM");
					res = true;
					break;
				}
			}
			//cant compose.
			else if (each == Situation.CantCompose)
			{
				DisableButton();
				target.m_state_label.text = Localization.Get("ITEM_ICON_CANT_COMPOSE");
				res = true;
				break;
			}
			else if (each == Situation.ComposeMonkeyLadyRarityLow)
			{
				//important.４ランク以下の船からしか作れなくする
				DisableButton();
				target.m_state_label.text = Localization.Get("ICON_MONKY_LADY_LOWER");
				res = true;
				break;
			}
			else if (each == Situation.GachaBoxLeftZero)
			{
				// Unlike the other cases, this one only greys the icon through DisableColor and
				// explicitly shows the state label.
				DisableColor();
				target.m_state_label.text = Localization.Get("GACHA_BOX_LEFT_ZERO");
				target.m_state_label.gameObject.SetActive(true);
				res = true;
				break;
			}
			else if (each == Situation.OverFlow)
			{
				DisableButton();
				target.m_state_label.text = Localization.Get("RESULT_CREW_COUNT_OVER");
				target.m_state_label.gameObject.SetActive(true);
				res = true;
				break;
			}
		}

		// Stays enabled only when some flag applied.
		this.enabled = res;
	}
}

#endregion

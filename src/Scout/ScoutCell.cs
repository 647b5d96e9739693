/*
 * Renders one shop-list entry as a tappable card. BuildCell reads the entry's PurchaseCategory,
 * casts it to the matching Scout item type, and hands it to helpers. These pick a background
 * sprite, fill the name label, parent a hero, crew, item or ship icon under the icon node, and
 * write the price. ResetPrice repeats only the price step against current player balances, and
 * stops once BuildCell_Purchased has switched the cell off through IsUsing. Awake must run before
 * any build call, since it caches the listener and color-inheritance component the helpers depend
 * on. The PurchaseConnection subclasses below give each shop's campaign-adjusted purchase cost.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoutCell : MonoBehaviour
{
	#region Constants

	/// <summary>
	/// Background sprite names written to m_bg; later assignments in BuildCell can overwrite those
	/// set by the helpers, so the last write wins.
	/// </summary>
	private const string SPRITE_NAME_HERO = "scout_list_cell_bg_01";
	private const string SPRITE_NAME_HERO_RARE = "scout_list_cell_bg_04";
	private const string SPRITE_NAME_CREW = "scout_list_cell_bg_02";
	private const string SPRITE_NAME_ITEM = "scout_list_cell_bg_03";
	private const string SPRITE_NAME_WANTED = "scout_list_cell_bg_05";	// 賞金首
	private const string SPRITE_NAME_PREMIUM = "scout_list_cell_bg_06";	// プレミアム(クリスタルショップ)

	private const string SPRITE_NAME_SHIP_NORMAL = "dockyard_list_cell_bg_01";	// 船
	private const string SPRITE_NAME_SHIP_RARE = "dockyard_list_cell_bg_02";	// プレミアム船

	/// <summary>
	/// Price formats whose {0} receives the resource string, prefixed by an inline icon tag that
	/// UICustomLabel renders.
	/// </summary>
	private const string TXT_SRC_GOLD = "<icon=font_gold_icon_24> {0}";
	private const string TXT_SRC_FOOD = "<icon=font_food_icon_24> {0}";
	private const string TXT_SRC_GEM = "<icon=font_gem_icon_24> {0}";
	private const string TXT_DECO_POINT = "<icon=font_decoration_icon_24> {0}";
	private const string TXT_PERIDOT_POINT = "<icon=font_decoration_icon_arena_24> {0}";
	private const string TXT_CONQUEST_REWARD_POINT = "<icon=font_decoration_icon_conquest_24> {0}";
	private const string TXT_TRAVEL_POINT = "<icon=ab_travel_icon_24> {0}";
	private const string TXT_DOCKYARD_POINT = "<icon=font_dockyard_icon_24> {0}";

	#endregion

	#region SerializeField

	[SerializeField] Transform m_icon_node = null;

	[SerializeField] UISprite m_bg = null;

	[SerializeField] UILabel m_name = null;
	[SerializeField] UICustomLabel m_price = null;
	[SerializeField] CampaignPartsBase m_campaign_price = null;	// キャンペーン
	/// <summary>
	/// Public rather than serialized, unlike the neighbouring campaign part, so it can be reached
	/// from outside the cell.
	/// </summary>
	public CampaignPartsBase m_campaign_appearance;	// 出現率アップキャンペーン
	[SerializeField] Transform m_badge_sale_root = null;
	[SerializeField] UILabel m_badge_sale_label = null;

	[SerializeField] UILabel				m_new_label				= null;
	[SerializeField] GameObject				m_sold_out_root			= null;		// 売り切れルート
	[SerializeField] UILabel				m_txt_restock_time		= null;		// 品切れ再入荷時間

	#endregion

	/// <summary>
	/// The entry last passed to BuildCell; ResetPrice reads it again and assumes BuildCell has
	/// already set it.
	/// </summary>
	[HideInInspector]
	public Scout.IScoutItem data;

	/// <summary>
	/// Listener found in Awake; its GameObject's BoxCollider is the cell's tap target, toggled by
	/// SetActive and SetSoldout.
	/// </summary>
	private UIEventListener m_btn_property;
	public event System.Action<ScoutCell> eventClicked;

	// テクスチャパス
	protected string m_tex_path = null;

	/// <summary>
	/// Set by SetHero, SetCrew, SetItem and SetDockyard, so it reflects the last helper that ran,
	/// not the entry's own category field.
	/// </summary>
	public ScoutCategoryDef Category { get; private set; }
	/// <summary>
	/// True from Awake until SetActive(false); ResetPrice returns early while false.
	/// </summary>
	public bool IsUsing { get; private set; }

	private NGUIColorInheritance m_color_inheritance;

	#region Life cycle

	protected virtual void Awake()
	{
		m_name.text = string.Empty;
		m_price.text = string.Empty;

		// コールバック登録
		m_btn_property = GetComponentInChildren<UIEventListener>();
		// Replaces any existing onClick, so this cell's handler is the only one on that listener.
		m_btn_property.onClick = OnPropertyClicked;

		// カラー継承
		m_color_inheritance = GetComponentInChildren<NGUIColorInheritance>();

		// Starts usable even before BuildCell runs, so ResetPrice on an unbuilt cell would read a
		// null data.
		IsUsing = true;
	}

	protected virtual void Start()
	{
		// Gives each card a random tilt of up to five degrees either way around the z axis, e.g.
		// -3.2 degrees.
		float z = UnityEngine.Random.Range(-5.0f, 5.0f);
		transform.eulerAngles = new Vector3(0.0f, 0.0f, z);
	}

	protected virtual void OnDestroy()
	{
		// Only a path recorded by LoadAndSet is unloaded, so cells that never loaded a texture
		// skip the asset bundle call.
		if(m_tex_path != null)
		{
			AssetBundleManager.UnloadFile(m_tex_path);
		}
	}

	#endregion

	#region Event handling

	private void OnPropertyClicked(GameObject btn)
	{
		// The select sound plays only when someone has subscribed, so a cell without listeners is
		// silent as well as inert.
		if (eventClicked != null)
		{
			SeManager.PlaySelect();
			eventClicked(this);
		}
	}

	#endregion

	protected IEnumerator LoadAndSet(UIWidget widget, string asset_path)
	{
		// Recorded before loading starts so OnDestroy still unloads the file if the cell is
		// destroyed mid-load.
		m_tex_path = asset_path;

		IEnumerator<Texture2D> itr = AssetBundleManager.LoadAsset<Texture2D>(asset_path, false);
		// Drains the loader, yielding one frame per step; the result is read from Current after
		// the final MoveNext.
		while(itr.MoveNext()){ yield return null; }

		// A failed load leaves the widget's existing texture in place.
		if(itr.Current != null)
		{
			widget.mainTexture = itr.Current;
		}
	}

	/// <summary>
	/// セルの見た目を作る
	/// </summary>
	public void BuildCell(Scout.IScoutItem data)
	{
		// Cleared first so a reused cell does not keep the NEW mark from a previous hero.
		m_new_label.enabled = false;

		// A null entry changes nothing beyond hiding the NEW label; the previous contents stay
		// visible.
		if (data != null)
		{
			// Runs before SetSoldout further down, because it re-enables the tap collider that
			// SetSoldout may then switch off.
			SetActive(true);

			this.data = data;

			// 通常商品
			if(data.PurchaseCategory == Scout.PurchaceCategory.Normal)
			{
				// 商品リストから個別のデータを引っ張ってきたもの
				Scout.ScoutItem_Lineup item = data as Scout.ScoutItem_Lineup;

				// ヒーローの場合
				if (item.Category == ScoutCategoryDef.Hero || item.Category == ScoutCategoryDef.StayHero)
				{
					SetHero((int)item.ParamId);
					// Only hero entries can show the NEW label.
					if( HeroUtil.IsNew((int)item.ParamId) ){
						m_new_label.enabled = true;
					}
				}
				// クルーの場合
				else if (item.Category == ScoutCategoryDef.Crew)
				{
					SetCrew(item.UserCrewData);
				}
				// アイテムの場合
				else if (item.Category == ScoutCategoryDef.Item)
				{
					SetItem(item.ItemKind, (int)item.ParamId, item.Num);
				}

				SetPrice(item.Resource, item.Price);
			}
			// 賞金首
			else if(data.PurchaseCategory == Scout.PurchaceCategory.WantedPoster)
			{
				Scout.ScoutItem_WantedPoster wanted = data as Scout.ScoutItem_WantedPoster;

				SetHero(wanted.ItemId);
				// Must follow SetHero, which has just chosen the hero background; this replaces it
				// for hero-exchangeable tickets.
				if (ItemUtil.IsHeroExchangeableItem(wanted.ItemData.category))
				{
					m_bg.spriteName = SPRITE_NAME_WANTED;
				}

				bool is_legend = HeroUtil.IsLegendByHeroId(wanted.ItemId);
				// Shows owned versus required exchange count instead of a price; see
				// SetExchangeValue.
				SetExchangeValue(wanted.CurrentNum, wanted.MaxNum, is_legend);
			}
			// デコレーションポイント交換所
			else if (data.PurchaseCategory == Scout.PurchaceCategory.DecorationPoint)
			{
				Scout.DecorationPointItem item = data as Scout.DecorationPointItem;

				SetItem(item.ItemType, item.ItemId, item.Num);
				// The third argument marks the price as unaffordable, e.g. price 1500 with 1000
				// decoration points gives true.
				SetPointText(TXT_DECO_POINT, item.Price, (UserDataManager.Param.deco_point < item.Price));
			}
			// ガチャポイント交換所
			else if (data.PurchaseCategory == Scout.PurchaceCategory.GaShop)
			{
				Scout.GaShopItem item = data as Scout.GaShopItem;

				SetItem(item.ItemType, item.ItemId, item.Num);
				SetPointText(TXT_PERIDOT_POINT, item.Price, (UserDataManager.Param.peridot_point < item.Price));
			}
			// プレミアムクリスタルショップ
			else if(data.PurchaseCategory == Scout.PurchaceCategory.PremiumItem)
			{
				Scout.PremiumShopItem item = data as Scout.PremiumShopItem;

				if( item.ItemType == CrystalShopUtil.Crystal_TypeEnum.HERO ){
					SetHero(item.ItemId);
				}else if(item.ItemType == CrystalShopUtil.Crystal_TypeEnum.CREW){
					// Crew entries in the crystal shop set no name or icon here.
					;
				}else if (item.ItemType == CrystalShopUtil.Crystal_TypeEnum.SHIP ||
				          item.ItemType == CrystalShopUtil.Crystal_TypeEnum.SHIP_RENT ||
				          ItemUtil.IsShipDesignDrawing(item.ItemType))
				{
					SetDockyard(item.ShopType, item.ItemId, item.ItemType, item.Num, item.Level);
				}else{

					SetItem(item.ItemType, item.ItemId, item.Num);
				}

				// ポイント品の場合
				if(item.PointType == CrystalShopUtil.RESOURCE_DECO_POINT)
				{
					SetPointText(TXT_DECO_POINT, item.Price, (UserDataManager.Param.deco_point < item.Price));
				}
				else if(item.PointType == CrystalShopUtil.RESOURCE_PERIDOT_POINT)
				{
					SetPointText(TXT_PERIDOT_POINT, item.Price, (UserDataManager.Param.peridot_point < item.Price));
				}
				else if(item.PointType == CrystalShopUtil.RESOURCE_CONQUEST_REWARD_POINT)
				{
					SetPointText(TXT_CONQUEST_REWARD_POINT, item.Price, (UserDataManager.Param.conquest_reward_point < item.Price));
				}
				else
				{
					SetPrice(Conv2Enum(item.PointType), item.Price);
				}
				// Overrides whatever background the icon helpers set: premium-shop ships and
				// drawings use the rare ship sprite, every other premium entry uses the premium
				// sprite.
				if(item.ItemType == CrystalShopUtil.Crystal_TypeEnum.SHIP ||
				   item.ItemType == CrystalShopUtil.Crystal_TypeEnum.SHIP_RENT ||
				   ItemUtil.IsShipDesignDrawing(item.ItemType))
				{
					m_bg.spriteName = (item.ShopType == CrystalShopUtil.SHOP_TYPE_PREMIUM) ? SPRITE_NAME_SHIP_RARE : SPRITE_NAME_PREMIUM;
				}else{
					m_bg.spriteName = SPRITE_NAME_PREMIUM;
				}

				// 売り切れ対応
				SetSoldout(item);
			}
			// ドックヤード
			else if (data.PurchaseCategory == Scout.PurchaceCategory.Dockyard)
			{
				Scout.DockyardItem item = data as Scout.DockyardItem;

				// Shop type 0 is passed, which DockyardSpriteName maps to the normal ship
				// background unless it matches SHOP_TYPE_PREMIUM.
				SetDockyard(0, (int)item.ItemId, item.ItemType, item.Num, item.Level);

				SetPrice(item.Resource, item.Price);
			}

			// The GameObject itself is activated even though SetActive above only touched the
			// collider, background and badge.
			gameObject.SetActive(true);
		}
	}

	public void ResetPrice()
	{
		if(!IsUsing)
		{
			return;
		}

		// Mirrors BuildCell's price branches without rebuilding icons or names, so only the amount
		// and its shortfall color change.
		if(data.PurchaseCategory == Scout.PurchaceCategory.Normal)
		{
			// 商品リストから個別のデータを引っ張ってきたもの
			Scout.ScoutItem_Lineup list_item = data as Scout.ScoutItem_Lineup;
			SetPrice(list_item.Resource, list_item.Price);
		}
		else if(data.PurchaseCategory == Scout.PurchaceCategory.WantedPoster)
		{
			Scout.ScoutItem_WantedPoster item = data as Scout.ScoutItem_WantedPoster;
			bool is_legend = HeroUtil.IsLegendByHeroId(item.ItemId);
			SetExchangeValue(item.CurrentNum, item.MaxNum, is_legend);
		}
		else if (data.PurchaseCategory == Scout.PurchaceCategory.DecorationPoint)
		{
			Scout.DecorationPointItem item = data as Scout.DecorationPointItem;

			SetPointText(TXT_DECO_POINT, item.Price, (UserDataManager.Param.deco_point < item.Price));
		}
		else if (data.PurchaseCategory == Scout.PurchaceCategory.GaShop)
		{
			Scout.GaShopItem item = data as Scout.GaShopItem;

			SetPointText(TXT_PERIDOT_POINT, item.Price, (UserDataManager.Param.peridot_point < item.Price));
		}
		else if (data.PurchaseCategory == Scout.PurchaceCategory.PremiumItem)
		{
			Scout.PremiumShopItem item = data as Scout.PremiumShopItem;

			// ポイント品の場合
			if(item.PointType == CrystalShopUtil.RESOURCE_DECO_POINT)
			{
				SetPointText(TXT_DECO_POINT, item.Price, (UserDataManager.Param.deco_point < item.Price));
			}
			else if(item.PointType == CrystalShopUtil.RESOURCE_PERIDOT_POINT)
			{
				SetPointText(TXT_PERIDOT_POINT, item.Price, (UserDataManager.Param.peridot_point < item.Price));
			}
			else if(item.PointType == CrystalShopUtil.RESOURCE_CONQUEST_REWARD_POINT)
			{
				SetPointText(TXT_CONQUEST_REWARD_POINT, item.Price, (UserDataManager.Param.conquest_reward_point < item.Price));
			}
			else
			{
				SetPrice(Conv2Enum(item.PointType), item.Price);
			}
		}
		// ドックヤード
		else if (data.PurchaseCategory == Scout.PurchaceCategory.Dockyard)
		{
			Scout.DockyardItem item = data as Scout.DockyardItem;

			SetPrice(item.Resource, item.Price);
		}
	}

	/// <summary>
	/// 品切れかどうかを判定する
	/// </summary>
	public void SetSoldout(Scout.PremiumShopItem item)
	{
		// 再入荷までの時間を算出する
		System.DateTime restock_datetime = TimeUtil.GetDateTime(item.RestockTime, true);
		System.DateTime c_time = TimeUtil.GetDateTime(TimeManager.CurrentTime, true);
		// Remaining time in the same units as TimeManager.CurrentTime, treated as milliseconds
		// below; a restock time in the past clamps to zero, which counts as in stock.
		long diff_time = (item.RestockTime - TimeManager.CurrentTime);
		if (diff_time < 0)
		{
			diff_time = 0;
		}

		// 時間が残っているかどうかで判定する
		if (0 < diff_time)
		{
			// 時差を表示する
			string time_format = string.Empty;
			string time_str = string.Empty;
			System.TimeSpan diff_span = System.TimeSpan.FromMilliseconds(diff_time);
			// 日
			if (1 <= diff_span.Days)
			{
				time_format = Localization.Get("SCOUT_TIME_LEFT_DAY");
				time_str = string.Format(time_format, diff_span.Days, diff_span.Hours);
			}
			else if (1 <= diff_span.Hours)
			{
				time_format = Localization.Get("SCOUT_TIME_LEFT_HOUR");
				time_str = string.Format(time_format, diff_span.Hours, diff_span.Minutes);
			}
			else
			{
				time_format = Localization.Get("SCOUT_TIME_LEFT_MIN");
				time_str = string.Format(time_format, diff_span.Minutes);
			}

			m_txt_restock_time.text = time_str;

			// 表示
			m_sold_out_root.SetActive(true);

			// 売り切れ確定なのでコライダーを停止させる
			m_btn_property.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			// 非表示
			m_sold_out_root.SetActive(false);
		}
	}

	/// <summary>
	/// 購入後のセルの見た目を作る
	/// </summary>
	public void BuildCell_Purchased()
	{
		// Greys out the card without destroying it, and stops later ResetPrice calls through
		// IsUsing.
		SetActive(false);
	}

	private void SetActive(bool enable)
	{
		// タップ判定
		m_btn_property.gameObject.GetComponent<BoxCollider>().enabled = enable;

		// 背景
		NGUITools.SetActiveChildren( m_bg.gameObject, enable );
		m_bg.enabled = enable;

		// バッジ
		m_badge_sale_root.gameObject.SetActive(false);

		IsUsing = enable;
	}

	/// <summary>
	/// ヒーローをセット
	/// </summary>
	private void SetHero(int hero_id)
	{
		// Set before the lookup, so an unknown hero id still marks the cell as a hero while
		// leaving name, background and icon untouched.
		Category = ScoutCategoryDef.Hero;

		SvHeroData hero_data = null;
		if(BaseDataManager.GetBaseData().heroList.TryGetValue(hero_id, out hero_data) == false)
		{
			return;
		}

		string name = HeroUtil.GetName(hero_id);
		string nickname = HeroUtil.GetNickname(hero_id);
		m_name.text = string.Format( "{0}\n{1}", nickname, name );
		// Initial rarity 4 or higher selects the rare background, e.g. rarity 3 gets the normal
		// hero sprite.
		if(4 <= hero_data.init_rarity)
		{
			m_bg.spriteName = SPRITE_NAME_HERO_RARE;
		}
		else
		{
			m_bg.spriteName = SPRITE_NAME_HERO;
		}

		HeroIcon hero_icon = HeroIcon.Create();
		// Heroes are always shown at level 1, with awakening and event bonus values looked up from
		// the id.
		hero_icon.SetHero(hero_id, 1,
						  HeroUtil.IsAwoken(hero_id),
						  HeroUtil.GetEventEffectValue_ItemDrop(hero_id),
						  HeroUtil.GetEventEffectValue_Exp(hero_id));
		SetIconParent(hero_icon);
	}

	/// <summary>
	/// クルーをセット
	/// </summary>
	private void SetCrew(SvUserCrewData crew_data)
	{
		Category = ScoutCategoryDef.Crew;

		// The crew background is set even when crew_data is null, so a missing crew still yields a
		// crew-styled empty card.
		m_bg.spriteName = SPRITE_NAME_CREW;

		if(crew_data == null)
		{
			return;
		}

		string format = Localization.Get("SCOUT_INFO_WINDOW_TITLE_CREW");
		m_name.text = string.Format( format, crew_data.name );

		CrewIcon crew_icon = CrewIcon.Create();

		// Parented before SetCrew fills the icon, the reverse of the order SetItem uses.
		SetIconParent(crew_icon);

		crew_icon.SetCrew(crew_data);
	}

	/// <summary>
	/// アイテムをセット
	/// </summary>
	private void SetItem(int item_kind, int item_id, int num)
	{
		Category = ScoutCategoryDef.Item;

		m_bg.spriteName = SPRITE_NAME_ITEM;
		m_name.text = ItemUtil.GetItemName(item_kind, item_id);

		ItemIcon item_icon = IconBase.Create<ItemIcon>(IconType.Item);
		item_icon.SetItem(item_kind, item_id, num);
		item_icon.SetButtonStyle(false);

		SetIconParent(item_icon);
		// Switched off after parenting so the icon's own collider does not take taps meant for the
		// cell.
		item_icon.SetActiveCollider(false);
	}

	/// <summary>
	/// ドックヤードをセット
	/// </summary>
	private void SetDockyard(int shop_type, int ship_id, int item_type, int num, int level)
	{
		// アイテムタイプを変更
		if(ItemUtil.IsShipDesignDrawing(item_type))
		{
			Category = ScoutCategoryDef.DesignDrawing;
		}
		else if(item_type == CrystalShopUtil.Crystal_TypeEnum.SHIP ||
		        item_type == CrystalShopUtil.Crystal_TypeEnum.SHIP_RENT)
		{
			Category = ScoutCategoryDef.Ship;
		}

		m_bg.spriteName = DockyardSpriteName(shop_type);
		m_name.text = DockyardItemName(ship_id, item_type);
		IconBase icon = DockyardIcon(ship_id, item_type, num, level);
		if(icon != null){
			SetIconParent(icon);
		}
	}
	/// <summary>
	/// Only SHOP_TYPE_PREMIUM gets the rare ship background; every other shop type, including 0
	/// from the dockyard branch, gets the normal one.
	/// </summary>
	private string DockyardSpriteName(int shop_type)
	{
		string ret = string.Empty;
		if(shop_type == CrystalShopUtil.SHOP_TYPE_PREMIUM)
		{
			ret = SPRITE_NAME_SHIP_RARE;
		}
		else
		{
			ret = SPRITE_NAME_SHIP_NORMAL;
		}
		return ret;
	}
	/// <summary>
	/// Ships and rentals show the bare ship name; each drawing grade wraps it in its localized
	/// format; any other type yields an empty name.
	/// </summary>
	private string DockyardItemName(int ship_id, int item_type)
	{
		string ret = string.Empty;
		string s_name = ShipBase.GetName(ship_id);
		if(item_type == CrystalShopUtil.Crystal_TypeEnum.SHIP ||
		   item_type == CrystalShopUtil.Crystal_TypeEnum.SHIP_RENT)
		{
			ret = s_name;
		}
		else if(item_type == CrystalShopUtil.Crystal_TypeEnum.SHIP_DESIGN_DRAWING)
		{
			ret = string.Format(Localization.Get("ITEM_SHIP_DESIGN_DRAWING_INDENTION"), s_name);
		}
		else if(item_type == CrystalShopUtil.Crystal_TypeEnum.SHIP_ADVANCED_DESIGN_DRAWING)
		{
			ret = string.Format(Localization.Get("ITEM_SHIP_ADVANCED_DESIGN_DRAWING_INDENTION"), s_name);
		}
		else if(item_type == CrystalShopUtil.Crystal_TypeEnum.SHIP_SUPER_DESIGN_DRAWING)
		{
			ret = string.Format(Localization.Get("ITEM_SHIP_SUPER_DESIGN_DRAWING_INDENTION"), s_name);
		}
		return ret;
	}
	/// <summary>
	/// Returns null for types that are neither ship nor drawing, which SetDockyard checks before
	/// parenting.
	/// </summary>
	private IconBase DockyardIcon(int ship_id, int item_type, int item_num, int item_level)
	{
		// 船
		if(item_type == CrystalShopUtil.Crystal_TypeEnum.SHIP ||
		   item_type == CrystalShopUtil.Crystal_TypeEnum.SHIP_RENT){
			ShipIcon ship_icon = ShipIcon.Create();
			// A level of zero or below is shown as level 1.
			int level = (item_level>0) ? item_level : 1;
			ship_icon.SetShip(ship_id, level);
			return ship_icon;
		}
		// アイテム
		else if(ItemUtil.IsShipDesignDrawing(item_type))
		{
			ItemIcon item_icon = IconBase.Create<ItemIcon>(IconType.Item);
			// The ship id doubles as the item id of the drawing, with item_type as its kind.
			item_icon.SetItem(item_type, ship_id, item_num);
			item_icon.SetButtonStyle(false);
			return item_icon;
		}
		return null;
	}

	/// <summary>
	/// アイコンの設定をする
	/// </summary>
	private void SetIconParent(IconBase icon)
	{
		// Reparents under the icon node and resets local position and scale so the icon sits
		// centred at its prefab size.
		icon.gameObject.transform.parent = m_icon_node;
		icon.gameObject.transform.localPosition = Vector3.zero;
		icon.gameObject.transform.localScale = Vector3.one;

		// Depth is derived from the background sprite so the icon draws in order with it.
		icon.SetDepth(m_bg);

		// カラー継承の追加
		m_color_inheritance.AddChild(icon.transform);
	}

	/// <summary>
	/// item_typeをConsumeTypeに変換
	/// </summary>
	public static ConsumeType Conv2Enum(int item_type)
	{
		// Maps a crystal-shop resource constant to the ConsumeType SetPrice expects, e.g.
		// RESOURCE_GOLD gives Gold.
		switch (item_type)
		{
		case CrystalShopUtil.RESOURCE_GEM:
			return ConsumeType.CP;

		case CrystalShopUtil.RESOURCE_GOLD:
			return ConsumeType.Gold;

		case CrystalShopUtil.RESOURCE_FOOD:
			return ConsumeType.Food;

		case CrystalShopUtil.RESOURCE_PEARL_POINT:
			return ConsumeType.GachaPoint;

		case CrystalShopUtil.RESOURCE_DECO_POINT:
			return ConsumeType.DecoPoint;

		case CrystalShopUtil.RESOURCE_PERIDOT_POINT:
			return ConsumeType.PeridotPoint;

		case CrystalShopUtil.RESOURCE_TRAVEL_POINT:
			return ConsumeType.TravelPoint;

		case CrystalShopUtil.RESOURCE_DOCKYARD_POINT:
			return ConsumeType.DockyardPoint;
		}
		// Any value not listed, including unknown constants, falls back to Food.
		return ConsumeType.Food;
	}

	/// <summary>
	/// 価格設定
	/// </summary>
	private void SetPrice(ConsumeType res, int price)
	{
        // Stays "{0}" and isShort stays false for a ConsumeType not handled below, so such prices
        // write nothing.
        string format = "{0}";

        bool isShort = false;

		switch (res)
		{
		case ConsumeType.Gold:
                format = TXT_SRC_GOLD;
                // The price is passed to the campaign part and read back from CrntNumber, so the
                // affordability check and shortfall text both use the value it now holds.
                m_campaign_price.SetNumber(format, price);
                price = m_campaign_price.CrntNumber;
                if (UserDataManager.Param.gold < price)
                {
                    isShort = true;
                }
				break;

		case ConsumeType.CP:
				format = TXT_SRC_GEM;
				m_campaign_price.SetNumber(format, price);
				price = m_campaign_price.CrntNumber;
				if (UserDataManager.Cp.cp_total < price)
				{
					isShort = true;
				}
				break;

		case ConsumeType.Food:
                format = TXT_SRC_FOOD;
                m_campaign_price.SetNumber(format, price);
                price = m_campaign_price.CrntNumber;
                if (UserDataManager.Param.food < price)
                {
                    isShort = true;
                }
				break;

		case ConsumeType.GachaPoint:
				format = TXT_DECO_POINT;
				m_campaign_price.SetNumber(format, price);
				price = m_campaign_price.CrntNumber;
				if (UserDataManager.Param.free_gacha_point < price)
				{
					isShort = true;
				}
				break;

            case ConsumeType.DecoPoint:
				format = TXT_DECO_POINT;
				m_campaign_price.SetNumber(format, price);
				price = m_campaign_price.CrntNumber;
                if (UserDataManager.Param.deco_point < price)
                {
                    isShort = true;
                }
				break;

		case ConsumeType.PeridotPoint:
				format = TXT_PERIDOT_POINT;
				m_campaign_price.SetNumber(format, price);
				price = m_campaign_price.CrntNumber;
				if (UserDataManager.Param.peridot_point < price)
				{
					isShort = true;
				}
				break;

		case ConsumeType.TravelPoint:
				format = TXT_TRAVEL_POINT;
				m_campaign_price.SetNumber(format, price);
				price = m_campaign_price.CrntNumber;
				if (UserDataManager.Param.travel_point < price)
				{
					isShort = true;
				}
				break;

		case ConsumeType.DockyardPoint:
				format = TXT_DOCKYARD_POINT;
				m_campaign_price.SetNumber(format, price);
				price = m_campaign_price.CrntNumber;
				if (UserDataManager.Param.dockyard_point < price)
				{
					isShort = true;
				}
				break;
		}

        // m_price is only rewritten when the player is short; otherwise the amount is left to
        // m_campaign_price.
        if (isShort)
        {
			// Formatted with SimFunc.GetResourcesStr, then colored as a lack of resources before
			// being placed in the icon format.
			string priceTxt = SimFunc.GetResourcesStr(price);
            ColorCode.ApplyColor_String(ref priceTxt, ColorType.LessResource);
            m_price.SetTagText(string.Format(format, priceTxt));
        }
	}

	/// <summary>
	/// ポイント表示
	/// </summary>
	/// <param name="format"></param>
	/// <param name="price"></param>
	/// <param name="is_short"></param>
	private void SetPointText(string format, int price, bool is_short)
	{
		// Unlike SetPrice, always writes m_price and applies no campaign adjustment.
		string priceTxt = SimFunc.GetResourcesStr(price);
		if(is_short){
			ColorCode.ApplyColor_String(ref priceTxt, ColorType.LessResource);
		}
		m_price.SetTagText(string.Format(format, priceTxt));
	}

	/// <summary>
	/// 交換値を入れる
	/// </summary>
	public void SetExchangeValue(int current, int max, bool is_legend)
	{
		string root_pict = string.Empty;

		if (is_legend)
		{
			root_pict = IconTagDef.Get_24(IconTagDef.f_IT_LegendCoin, 0);
		}
		else
		{
			root_pict = IconTagDef.Get_24(IconTagDef.f_IT_NormalCoin, 0);
		}

		// The coin icon tag followed by current/max, e.g. 3 of 10 gives "icon 3/10".
		string format = root_pict + " {0}/{1}";

		// 足りない場合は
		if(current < max)
		{
			// The color is applied to the format string itself, so the icon and both numbers are
			// tinted when current is below max.
			ColorCode.ApplyColor_String(ref format, ColorType.LessResource);
		}

		m_price.SetTagText(string.Format(format, current, max));
	}
}

namespace Scout
{

/// <summary>
/// Scout purchases apply the SCOUT_RATE campaign to the item's price.
/// </summary>
public class PurchaseConnection_Scout : PurchaseConnection
{
	public PurchaseConnection_Scout(DataContainerWindowBase window, System.Action<bool> eventFinished = null)
	: base(window, eventFinished)
	{
	}

	/// <summary>
	/// キャンペーン系のデータを計算したコストを返す
	/// </summary>
	/// <param name="item"></param>
	/// <returns>計算後のコスト</returns>
	public override int GetCampaignCost(PremiumShopItem item)
	{
		// CampaignUtil.GetCost is given the base price and the campaign type, and its result is
		// returned unchanged.
		int ret = CampaignUtil.GetCost(item.Price, CampaignTypeDef.SCOUT_RATE);
		return ret;
	}
}

/// <summary>
/// Decoration-point purchases apply no campaign and cost exactly the listed price.
/// </summary>
public class PurchaseConnection_DecoShop : PurchaseConnection
{
	public PurchaseConnection_DecoShop(DataContainerWindowBase window, System.Action<bool> eventFinished)
	: base(window, eventFinished)
	{
	}

	/// <summary>
	/// キャンペーン系のデータを計算したコストを返す
	/// </summary>
	/// <param name="item"></param>
	/// <returns>計算後のコスト</returns>
	public override int GetCampaignCost(PremiumShopItem item)
	{
		int ret = item.Price;
		return ret;
	}
}

/// <summary>
/// Gacha-point shop purchases likewise return the listed price unchanged.
/// </summary>
public class PurchaseConnection_GaShop : PurchaseConnection
{
	public PurchaseConnection_GaShop(DataContainerWindowBase window, System.Action<bool> eventFinished)
	: base(window, eventFinished)
	{
	}

	/// <summary>
	/// キャンペーン系のデータを計算したコストを返す
	/// </summary>
	/// <param name="item"></param>
	/// <returns>計算後のコスト</returns>
	public override int GetCampaignCost(PremiumShopItem item)
	{
		int ret = item.Price;
		return ret;
	}
}

/// <summary>
/// Dockyard purchases apply the DOCKYARD_PURCHASE_RATE campaign to the item's price.
/// </summary>
public class PurchaseConnection_Dockyard : PurchaseConnection
{
	public PurchaseConnection_Dockyard(DataContainerWindowBase window, System.Action<bool> eventFinished)
	: base(window, eventFinished)
	{
	}

	/// <summary>
	/// キャンペーン系のデータを計算したコストを返す
	/// </summary>
	/// <param name="item"></param>
	/// <returns>計算後のコスト</returns>
	public override int GetCampaignCost(PremiumShopItem item)
	{
		// Same calculation as the scout shop, but keyed to the dockyard campaign type.
		int ret = CampaignUtil.GetCost(item.Price, CampaignTypeDef.DOCKYARD_PURCHASE_RATE);
		return ret;
	}
}

} // end of Scout

/*
 * Shows a dialog for one item or one ship. It builds a fresh icon under a fixed anchor, then fills
 * the inherited title, an explanation label and a possession count, and shows or hides the confirm
 * button. SetItem and SetShip each destroy the previous icon first, so the anchor never holds more
 * than one icon made by this window. Item counts come from the user's stored item record, and ship
 * counts come from counting owned ships with the same id. Create instantiates the prefab as a UI
 * dialog, can open it, and fills it from server item data when data is given.
 */
using UnityEngine;

public class ItemInfoWindow : DataContainerWindowBase {
	[SerializeField] private	Transform	icon_transorm;		//	アイテムのIcon
	[SerializeField] private	UILabel		text_explain;		//	アイテムの説明
	[SerializeField] private	UILabel		text_explain_when_none_button;		//	アイテムの説明 ボタンがないとき
	[SerializeField] private	UILabel		text_possession;	//	所持品の数
	[SerializeField] private	UISprite	icon_bg;			//	アイテムIconの背景
	[SerializeField] private HeroPictureBookButton hero_picture_book_button;	// ヒーロー図鑑ボタン
	private IconBase icon;

	/// <summary>
	/// Returning before base.Awake means nothing is set up in the editor outside play mode.
	/// m_open_default is cleared after the base call, so this window stays closed until Open is
	/// called.
	/// </summary>
	protected override void Awake()
	{
		// エディタ上でOpenされないように.
		if(!Application.isPlaying) { return; }
		
		base.Awake();
		m_open_default = false;
	}

	// アイテム情報.
	public void SetItem( SvItemData data, bool show_confirm_button = true) {
		// data must be non-null, since its fields are read directly.
		SetItem(data.category, data.id, data.num, show_confirm_button);
	}

	// アイテム情報.
	public void SetItem( int item_category, int item_id, int num, bool show_confirm_button = true) {
		// Icon化.
		if(icon != null) {
			// Removing the old icon first keeps repeated SetItem or SetShip calls from stacking
			// icons under the anchor.
			Destroy(icon.gameObject);
		}
		icon = IconBase.Create<ItemIcon>(IconType.Item);
		icon.transform.parent = icon_transorm.transform;
		icon.transform.localScale = Vector3.one;
		icon.transform.localPosition = Vector3.zero;
		( icon as ItemIcon ).SetItem(item_category, item_id, num);
		// The icon here is display-only: it loses its button look, and its collider is removed
		// below.
		icon.SetButtonStyle(false);
		//サイクリックで重なる背景の深度に合わせる為
		if (icon_bg != null)
		{
			icon.SetDepth(icon_bg.depth);
		}
		//	ボタンコライダーを外す
		DestroyObject(icon.gameObject.GetComponent<BoxCollider>());

		//	アイテムの名前
		SetTitle( ItemUtil.GetItemName(item_category, item_id) );
		//	アイテムの説明
		string txt_explain = ItemUtil.GetItemExplanation(item_category, item_id);
		// The explanation goes into exactly one of two labels. When show_confirm_button is false,
		// the alternate label is written without a null check, so it must be assigned in that
		// case.
		if( show_confirm_button ) {
			text_explain.text = txt_explain;
		} else {
			text_explain_when_none_button.text = txt_explain;
		}
		text_explain.gameObject.SetActive( show_confirm_button );
		if(text_explain_when_none_button != null)
		{
			text_explain_when_none_button.gameObject.SetActive( !show_confirm_button );
		}
		//	決定ボタン
		m_btn_confirm.gameObject.SetActive( show_confirm_button );

		//	所持数
		SvItemData svId = UserDataManager.GetItemData(item_category, item_id);
		// Zero is shown when the user has no record of this item.
		int item_num = 0;
		if(svId != null) {
			item_num = svId.num;
		}
		if(text_possession != null)
		{
			text_possession.text = item_num.ToString();
		}
		
		// ヒーロー図鑑ボタン
		if( hero_picture_book_button != null )
		{
			// The hero book button appears only for hero-exchangeable categories, and it is keyed
			// by the item id.
			if( ItemUtil.IsHeroExchangeableItem( item_category ) == true )
			{
				hero_picture_book_button.gameObject.SetActive(true);
				hero_picture_book_button.SetData(item_id);
			}
			else
			{
				hero_picture_book_button.gameObject.SetActive(false);
			}
		}
	}

	public void SetShip( int ship_id, int ship_level, bool show_confirm_button = true) {
		if(icon != null) {
			Destroy(icon.gameObject);
		}
		icon = IconBase.Create<ShipIcon>(IconType.Ship);
		icon.transform.parent = icon_transorm.transform;
		icon.transform.localScale = Vector3.one;
		icon.transform.localPosition = Vector3.zero;
		// A level of zero or below is shown as 1, so a level of 0 becomes 1.
		int level = ship_level;
		if(level <= 0) {
			level = 1;
		}
		( icon as ShipIcon ).SetShip(ship_id, level, false);
		//サイクリックで重なる背景の深度に合わせる為
		if (icon_bg != null)
		{
			icon.SetDepth(icon_bg.depth);
		}
		//	ボタンコライダーを外す
		DestroyObject(icon.gameObject.GetComponent<BoxCollider>());

		//	アイテムの名前
		SetTitle( ItemUtil.GetItemName(ItemDef.SHIP, ship_id) );
		//	アイテムの説明
		string txt_explain = ItemUtil.GetItemExplanation(ItemDef.SHIP, ship_id);
		if( show_confirm_button ) {
			text_explain.text = txt_explain;
		} else {
			text_explain_when_none_button.text = txt_explain;
		}
		text_explain.gameObject.SetActive( show_confirm_button );
		// Unlike SetItem, this path uses the alternate label and text_possession without null
		// checks, so both must be assigned to show ships.
		text_explain_when_none_button.gameObject.SetActive( !show_confirm_button );
		//	決定ボタン
		m_btn_confirm.gameObject.SetActive( show_confirm_button );

		//	所持数
		int ship_num = 0;
		// Counts owned ships with the same ship_id, so owning two copies shows "2".
		foreach(SvShipAllData ship in UserDataManager.Ships.Values) {
			if(ship.ship_id == ship_id) {
				ship_num++;
			}
		}
		text_possession.text = ship_num.ToString();
	}

	public static ItemInfoWindow Create(SvItemData data=null, bool open_default=false, bool show_confirm_button=true,
			string prefab="Assets/Resources/Prefabs/Interfaces/Common/item_info_window.prefab") {
		// When open_default is true, the window opens before any data is set. With data null it
		// comes back empty, for the caller to fill through SetItem or SetShip.
		ItemInfoWindow window = WindowBase.Create<ItemInfoWindow>(prefab, window_type:PANEL_TYPE.UI_DIALOG);
		if(open_default) {
			window.Open();
		}
		if(window != null && data != null) {
			window.SetItem(data, show_confirm_button);
		}
		return window;
	}
}

/*
 * Shows a popup describing a touched item icon: its icon, name, explanation, owned count and an
 * over-limit warning. Create builds the dialog prefab and takes it out of UIManager's management,
 * and Awake hides it at once, so nothing is visible until Open. Open activates the object,
 * rebuilds every field from the icon's server data through SetItem, and then positions the window
 * against the icon. Close hides it again and re-parents it under the center dialog anchor.
 */
using UnityEngine;

public class UIResultGetItemWindow : TouchInfoFrameBase 
{
	public Transform m_item_icon_node;
	public UILabel m_sp_item_label;
	public UILabel m_name_label;
	public UILabel m_explanation_label;

	// アイテム数のラベル
	public UILabel m_item_count_label;
	public UILabel m_item_over_label;
	public UIWidget m_item_count_bg;

	private ItemIcon icon = null;

	/// <summary> ウィンドウを作成。 </summary>
	public static UIResultGetItemWindow Create()
	{
		GameObject obj = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/item_info_frame.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		UIManager.Unmanage(obj);
		return obj.GetComponent<UIResultGetItemWindow>();
	}

	void Awake()
	{
		gameObject.SetActive(false);
	}

	public override void Open(IconBase target_icon)
	{
		if (gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
		}

		// The cast means Open accepts only ItemIcon targets; any other IconBase subtype throws
		// InvalidCastException here.
		SetItem(((ItemIcon)target_icon).SvData);
		SetPosition(target_icon.gameObject, 0);
	}

	public override void Close()
	{
		gameObject.SetActive(false);
		gameObject.transform.parent = UIManager.GetAnchorTransform(PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
	}

	/// <summary> アイテムのセット </summary>
	private void SetItem( SvItemData sv_item_data )
	{
		// 複数ゲットしたときのかぶりなどがあるので、最新データを呼ぶ
		ClItemData cl_item_data = DataTableManager.GetData<ClItemData>(sv_item_data.category);

		// 戦闘中はＳＰアイテム表示する
		if (SceneManager.IsCurrentScene("battle"))
		{
			// The SP label appears only in the battle scene, and there only for items whose master
			// data sets sp_flag.
			this.m_sp_item_label.gameObject.SetActive(cl_item_data.sp_flag);
			this.m_sp_item_label.text = Localization.Get("RESULT_SP_ITEM");
		}
		else
		{
			this.m_sp_item_label.gameObject.SetActive(false);
		}

		// アイコン生成
		if ( icon != null )
			Destroy( icon.gameObject );

		// Any icon from an earlier Open is destroyed first, so reopening leaves one icon under
		// m_item_icon_node, reset to the node's origin at unit scale.
		icon = IconBase.Create<ItemIcon>( IconType.Item );
		icon.transform.parent = m_item_icon_node;
		icon.transform.localPosition = Vector3.zero;
		icon.transform.localScale = Vector3.one;
		icon.SetItem(sv_item_data);

		// タッチイベント無しの設定
		icon.SetButtonStyle(false);
		
		m_name_label.text = ItemUtil.GetItemName( sv_item_data.category, sv_item_data.id );

		SvItemData user_item_data = UserDataManager.GetItemData( sv_item_data.category, sv_item_data.id );

		int item_count_max = GetItemMax(sv_item_data.category, sv_item_data.id);

		// The count falls back in order: the user's item record, then the user parameter for
		// parameter categories, otherwise 0.
		int item_count = 0;
		// プレゼントですでにUserDataが更新されているので、先にデータが入っているかどうか判別する
		if (user_item_data != null) {
			item_count = user_item_data.num;
		} else if (CommonUtil.IsParameter( sv_item_data.category )) {
			item_count = CommonUtil.GetUserParam( sv_item_data.category );
		}

		string item_count_text = string.Empty;

		// アイテム数
		item_count_text += Localization.Get("RESULT_ITEM_COUNT");
		item_count_text += string.Format("  {0}", item_count);
		// A negative max from GetItemMax means no cap, so only "  N" follows the label; with count
		// 3 and max 10 the text ends in "  3/10".
		if (item_count_max >= 0)
		{
			item_count_text += string.Format("/{0}", item_count_max);
		}
		m_item_count_label.text = item_count_text;

		// アイテム数カウントオーバー状態をセット
		bool over = IsOver(sv_item_data.category, item_count, item_count_max);
		m_item_over_label.gameObject.SetActive(over);
		m_item_over_label.text = Localization.Get("RESULT_ITEM_COUNT_OVER");
		// While over, the count label borrows the warning label's color; otherwise it is reset to
		// white.
		m_item_count_label.color = (over) ? m_item_over_label.color : Color.white;

		m_explanation_label.text = ItemUtil.GetItemExplanation( sv_item_data.category, sv_item_data.id );
		// Runs after the count text is set, so printedSize reflects the new string.
		AdjustItemCountBgWidth();
	}

	/// <summary> 所持個数の最大値を取得 </summary>
	private int GetItemMax( int item_kind, int item_id )
	{
		// 交換可能なもの
		if (ItemUtil.IsHeroExchangeableItem(item_kind))
		{
			return ItemUtil.GetItemMax(item_kind, item_id);
		}
		// -1 marks "no cap"; only hero-exchangeable kinds get a real maximum.
		return -1;
	}

	/// <summary> カウントオーバー状態か </summary>
	private bool IsOver( int item_kind, int user_item_num, int item_count_max )
	{
		// 交換可能なものと設計図の場合は、カウントオーバーにならない。
		if (ItemUtil.IsHeroExchangeableItem(item_kind) || ItemUtil.IsShipDesignDrawing(item_kind))
		{
			return false;
		}

		// With no cap there is nothing to exceed.
		if (item_count_max < 0)
		{
			return false;
		}

		// Reaching the cap already counts: 10 owned with a max of 10 returns true.
		return ( user_item_num >= item_count_max );
	}

	/// <summary> item_count_bgのwidthを調整 </summary>
	private void AdjustItemCountBgWidth()
	{
		int fudge = 8;
		Vector2 size = m_item_count_label.printedSize;
		// Width is the larger of the label's minWidth and its rounded printed width, plus 8
		// padding; printed 93.6 with minWidth 80 gives 94 + 8 = 102.
		m_item_count_bg.width = Mathf.Max( m_item_count_label.minWidth, Mathf.RoundToInt(size.x) ) + fudge;
	}
}

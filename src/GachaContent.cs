/*
 * A gacha screen panel. It sorts its packs by id, fills up to three pack slots, wires the
 * purchase, lineup, shop and item-info buttons to those slots, and shows what the player holds.
 * Start must call ApplyGachaPack before anything else reads m_pack_1. After that it sets up the
 * clicks, calls UpdateContent and builds the banner. AddGachaPack marks the banner as stale, and
 * UpdateBanner clears that flag once it has redrawn the banner. Each purchase click opens a
 * confirm dialog and registers a one-more action that finds its pack again from the current slots.
 * A box reset rebuilds the pack list and runs ApplyGachaPack and UpdateContent again.
 */
using System.Collections.Generic;
using UnityEngine;


public class GachaContent : GachaContentBase
{
	// ------------------------------------------------------------------------
	// constants
	// ------------------------------------------------------------------------
	private const int ITEM_CATEGORY_SCENARIO = 3;
	/// <summary>
	/// These point_type values are compared against state_1 or the primary state of a pack.
	/// ITEM_CATEGORY_SCENARIO is compared against item_category instead.
	/// </summary>
	private const int POINT_TYPE_PIRATES_COIN = 2;
	private const int POINT_TYPE_ITEM = 3;
	private const int POINT_TYPE_GACHA_TICKET_ITEM = 5;
	private const int ICON_CATEGORY_PIRATES_COIN = 26;
	/// <summary>
	/// This is the row key of the UIDialogData that OnClicked_Item fills in. The icon category
	/// above is looked up with item id 0.
	/// </summary>
	private const int UI_DIALOG_GACHA_ITEM_GET_PLACE = 67;

	// ------------------------------------------------------------------------
	// serialize members
	// ------------------------------------------------------------------------
	[SerializeField] private UIEventListener m_preview_list_btn;
	[SerializeField] private UIEventListener m_preview_list_btn_2;
	/// <summary>
	/// ButtonActivation switches these three button sets on and off. ApplyItemButton also moves
	/// sets 02 and 03.
	/// </summary>
	[SerializeField] private GameObject m_button_set_01;
	[SerializeField] private GameObject m_button_set_02;
	[SerializeField] private GameObject m_button_set_03;
	[SerializeField] private UIEventListener m_btn_shop;
	[SerializeField] private UIEventListener m_btn_item;
	[SerializeField] private UIIcon m_item_icon;
	[SerializeField] private UIIcon m_item_icon_2;
	[SerializeField] private UILabel m_item_txt;
	public UILabel m_title;
	public UILabel m_title_term;
	public UILabel m_title_2;
	public UILabel m_title_2_term;
	public Transform m_banner_node;

	// ------------------------------------------------------------------------
	// private members
	// ------------------------------------------------------------------------
	private SvGachaPack m_pack_1;
	/// <summary>
	/// ApplyGachaPack fills the slots in ascending id order. m_pack_2 and m_pack_3 stay null when
	/// there are fewer packs.
	/// </summary>
	private SvGachaPack m_pack_2;
	private SvGachaPack m_pack_3;
	private GachaBanner m_banner;
	/// <summary>
	/// AddGachaPack sets this and UpdateBanner clears it, so the banner is rebuilt at most once for
	/// each batch of added packs.
	/// </summary>
	private bool need_refresh;

	// ------------------------------------------------------------------------
	// override properties
	// ------------------------------------------------------------------------
	public override GachaTypeDef GachaContentType
	{
		get
		{
			return gacha_content_type;
		}
	}


	// MonoBehaviour
	// ========================================

	// 開始.
	private void Start()
	{
		// This must run first because the lines below dereference m_pack_1, so at least one pack
		// has to be added before Start.
		ApplyGachaPack();

		m_btn_shop.onClick = OnClicked_Shop;
		m_btn_item.onClick = OnClicked_Item;
		ApplyItemButton(m_pack_1);


		// The lambdas below read the m_pack fields when they are clicked, not now, so they follow
		// the slots after OnResetCompleted reassigns them. In the both-bulk case only button 1 and
		// button 10 get handlers.
		if(IsBothButtonMatome(m_pack_1, m_pack_2)) // 両方まとめ買い(点数なしガチャ)かどうか
		{
			m_button_1.Init((GameObject go) => {
				OnClick_Gacha_Matome(m_pack_1, go, ButtonType.BUTTON_1);
			});
			m_button_10.Init((GameObject go) => {
				OnClick_Gacha_Matome(m_pack_2, go, ButtonType.BUTTON_10);
			});
		}
		else
		{
			m_button_ticket.Init((GameObject go) => {
				OnClick_Gacha(m_pack_1, false, go, ButtonType.BUTTON_TICKET);
			});

			m_button_1.Init((GameObject go) => {
				OnClick_Gacha(m_pack_1, false, go, ButtonType.BUTTON_1);
			});

			m_button_1_2.Init((GameObject go) => {
				OnClick_Gacha(m_pack_1, false, go, ButtonType.BUTTON_1_2);
			});

			// When pack 1 is a bulk gacha, button 10 draws pack 1's bulk count. Otherwise buttons
			// 10 and 10_2 use pack 2, and the discount button uses pack 3.
			bool isMatomeGacha = GachaUtil.IsMatomeGacha(m_pack_1);
			if(isMatomeGacha)
			{
				m_button_10.Init((GameObject go) => {
					OnClick_Gacha(m_pack_1, true, go, ButtonType.BUTTON_10);
				});
			}
			else
			{
				m_button_10.Init((GameObject go) => {
					OnClick_Gacha(m_pack_2, false, go, ButtonType.BUTTON_10);
				});
				m_button_10_2.Init((GameObject go) => {
					OnClick_Gacha(m_pack_2, false, go, ButtonType.BUTTON_10_2);
				});
				m_button_discount.Init((GameObject go) => {
					OnClick_Gacha(m_pack_3, false, go, ButtonType.BUTTON_DISCOUNT);
				});
			}
		}

		m_preview_list_btn.onClick = OnClick_ViewList;

		// 1つ目のパックにラインナップがないなら2つ目の一覧ボタンを隠す
		if(m_pack_1.lineup_list.Length == 0)
		{
			m_preview_list_btn_2.gameObject.SetActive(false);
		}
		else
		{
			m_preview_list_btn_2.gameObject.SetActive(true);
			m_preview_list_btn_2.onClick = OnClick_ViewList;
		}

		// m_banner is still null here, so the UpdateBanner call inside returns early and
		// need_refresh stays set until a later UpdateContent.
		UpdateContent();

		// pack情報からバナーを生成
		m_banner = CreateBanner(m_pack_1, m_banner_node);
	}


	// GachaContentBase
	// ========================================

	// 有効なガチャパックを追加します 
	public override void AddGachaPack(SvGachaPack pack)
	{
		// The slots are not reassigned here; that waits for ApplyGachaPack.
		GachaPack.Add(pack);
		need_refresh = true;
	}


	// 表示コンテンツを更新します
	public override void UpdateContent()
	{
		// ------------------
		// provide percentage update
		// ------------------
		SetProvidePercentageButton(m_pack_1.id, m_pack_1.is_prob_btn_visible == 1);

		// ------------------
		// button update
		// ------------------
		if(IsBothButtonMatome(m_pack_1, m_pack_2)) // 点数なしまとめ買い
		{
			// Both packs are bulk purchases with no point count.
			SetButton_BothMatome(m_pack_1, m_pack_2);
		}
		else
		{
			SetButton(m_pack_1, m_pack_2, m_pack_3);
		}

		// ------------------
		// ticket text update
		// ------------------
		SvGachaState pack_1_state = GachaUtil.GetPrimaryState_BetweenG1G2(m_pack_1);
		// This collects the possession text for pack 1 and pack 2. If pack 1's item category is
		// the scenario category, pack 1 adds nothing and m_ticket_num is left unchanged.
		string message = string.Empty;

		if(pack_1_state.item_category != ITEM_CATEGORY_SCENARIO)
		{
			if(pack_1_state.point_type == POINT_TYPE_PIRATES_COIN)
			{
				// Pirates-coin holdings come from the user parameter keyed by item_category, not
				// from item data.
				message += Localization.Get("GACHA_POSSESS") + IconTagDef.Get_24(pack_1_state.item_category, pack_1_state.item_id) + SimFunc.GetResourcesStr(CommonUtil.GetUserParam(pack_1_state.item_category));
				m_ticket_num.text = SimFunc.GetResourcesStr(CommonUtil.GetUserParam(pack_1_state.item_category));
			}
			else if(pack_1_state.point_type == POINT_TYPE_GACHA_TICKET_ITEM)
			{
				// A ticket item the user has no data for counts as 0.
				int itemCount = 0;
				SvItemData itemData = UserDataManager.GetItemData(pack_1_state.item_category, pack_1_state.item_id);
				if(itemData != null)
				{
					itemCount = itemData.num;
				}
				message += Localization.Get("GACHA_POSSESS") + IconTagDef.Get_24(pack_1_state.item_category, pack_1_state.item_id) + itemCount;
				m_ticket_num.text = itemCount.ToString();
			}
		}

		// Pack 2 is appended after a six-space gap and has no scenario check. m_ticket_num only
		// ever shows pack 1's count.
		if(m_pack_2 != null)
		{
			SvGachaState pack_2_state = GachaUtil.GetPrimaryState_BetweenG1G2(m_pack_2);
			if(pack_2_state.point_type == POINT_TYPE_PIRATES_COIN)
			{
				message += "      " + Localization.Get("GACHA_POSSESS") + IconTagDef.Get_24(pack_2_state.item_category, pack_2_state.item_id) + SimFunc.GetResourcesStr(CommonUtil.GetUserParam(pack_2_state.item_category));
			}
			else if(pack_2_state.point_type == POINT_TYPE_GACHA_TICKET_ITEM)
			{
				int itemCount = 0;
				SvItemData itemData = UserDataManager.GetItemData(pack_2_state.item_category, pack_2_state.item_id);
				if(itemData != null)
				{
					itemCount = itemData.num;
				}
				message += "      " + Localization.Get("GACHA_POSSESS") + IconTagDef.Get_24(pack_2_state.item_category, pack_2_state.item_id) + itemCount;
			}
		}
		
		UpdateTexts(message);

		// ------------------
		// banner update
		// ------------------
		UpdateBanner();
	}

	/// <summary>
	/// Both titles show pack 1's appeal. FormatTerm returns a non-empty string whenever its input
	/// is non-empty, so the emptiness test is the same as testing term_message itself.
	/// </summary>
	private void UpdateTexts(string message)
	{
		m_title.text = m_pack_1.appeal_str;

		m_title_2.text = m_pack_1.appeal_str;

		if(string.IsNullOrEmpty(FormatTerm(m_pack_1.term_message)))
		{
			m_title_term.gameObject.SetActive(false);
			m_title_2_term.gameObject.SetActive(false);
		}
		else
		{
			m_title_term.text = FormatTerm(m_pack_1.term_message, m_title_term);
			m_title_2_term.text = FormatTerm(m_pack_1.term_message, m_title_2_term);
		}

        // 新ウィンドウで所持数表示がない場合は、期間表示を所持数の位置に移す
        if(GachaUI.isNewWindow && string.IsNullOrEmpty(message))
        {
            // In the new window with no possession text, the counter's parent is hidden and the
            // second term label is moved to the counter's world position.
            m_ticket_num.transform.parent.gameObject.SetActive(false);

			if(!string.IsNullOrEmpty(FormatTerm(m_pack_1.term_message)))
			{
				m_title_2_term.text = FormatTerm(m_pack_1.term_message, m_title_2_term);
				m_title_2_term.gameObject.transform.position = m_ticket_num.gameObject.transform.position;
			}
		}
		else if(!GachaUI.isNewWindow)
		{
			// In the old window, the notes show pack 1's own message when it has one, and
			// otherwise the possession text.
			m_label_notes.Clear();

			if(m_pack_1.message != null && m_pack_1.message != string.Empty)
            {
				m_label_notes.SetTagText(m_pack_1.message);
			}
            else
            {
				m_label_notes.SetTagText(message);
			}
		}
	}

	/// <summary>
	/// This splits on spaces and keeps the first token plus the first later token that is non-empty
	/// and doesn't start with '0'. If that kept token is at index 2 or later, the label turns red.
	/// For example, "Until 0d 5h" skips "0d", picks "5h" at index 2, turns the label red and
	/// returns "Until 5h". When every later token is skipped, the result is the first token with a
	/// trailing space, and a single-token input is returned unchanged.
	/// </summary>
	private string FormatTerm(string term_message, UILabel label = null)
	{
		if(string.IsNullOrEmpty(term_message))
		{
			return term_message;
		}

		char[] sep = {' '};
		string[] texts = term_message.Split(sep);

		// 2未満であれば、何もせずに終了
		if(texts.Length < 2)
		{
			return term_message;
		}

		string ret = texts[0] + " ";
		for(int i = 1; i < texts.Length; i++)
		{
			// 空になっていたりゼロだった場合は付け足さない
			if(string.IsNullOrEmpty(texts[i]) || texts[i][0] == '0')
			{
				continue;
			}
			
			if(1 < i && label != null)  // 2番目以降なら、色を赤色にする
			{
				label.color = Color.red;
			}

			ret += texts[i];
			break;
		}

		return ret;
	}
	
	// ガチャバナーを更新します
	private void UpdateBanner()
	{
		// Nothing happens until the banner exists and a pack has been added since the last
		// refresh.
		if(m_banner == null || !need_refresh)
		{
			return;
		}

		// ピックアップなLineUpListを作成
		List<SvGachaLineup> upLineup = new List<SvGachaLineup>();
		// Only lineup entries with is_pickup equal to 1 go to the banner.
		for(int i = 0; i < m_pack_1.lineup_list.Length; i++)
		{
			if(m_pack_1.lineup_list[i].is_pickup == 1)
			{
				upLineup.Add(m_pack_1.lineup_list[i]);
			}
		}

		// バナー情報を更新
		m_banner.Refresh(m_pack_1.banner, upLineup.ToArray());
		need_refresh = false;
	}

	// 各ボタン割り当てを行います
	public override void ApplyGachaPack()
	{
		// Id順に並び替え
		GachaPack.Sort( (a, b) => { return (a.id - b.id); } );

		// The slots are cleared so that a pack dropped from GachaPack does not linger.
		m_pack_1 = null;
		m_pack_2 = null;
		m_pack_3 = null;

		// The first pack goes to slot 1 and the second to slot 2. Every later pack overwrites slot
		// 3, so with four packs slot 3 holds the highest id. ButtonActivation runs for each pack,
		// so the last call decides which button sets stay visible.
		foreach(var it in GachaPack)
		{
			if(m_pack_1 == null)
			{
				ButtonActivation(1);
				m_pack_1 = it;
				m_button_ticket.SetState(m_pack_1);
				m_button_1.SetState(m_pack_1);
				m_button_discount.SetState(m_pack_1);
			}
			else if(m_pack_2 == null)
			{
				ButtonActivation(2);
				m_pack_2 = it;
				m_button_10.SetState(m_pack_2);
				m_button_1_2.SetState(m_pack_2);
			}
			else
			{
				ButtonActivation(3);
				m_pack_3 = it;
				m_button_10_2.SetState(m_pack_3);
			}
		}
	}

	// IDから必要なボタンのみを表示する
	private void ButtonActivation(int id)
	{
		// Case 1 only hides set 03 and leaves sets 01 and 02 as they were.
		switch(id)
		{
			// 消費ボタンは動的に変えるので、まずセットを指定できるようにしておく

			case 1:
				m_button_set_03.SetActive(false);
				break;

			case 2:
				m_button_set_01.SetActive(false);
				m_button_set_02.SetActive(true);
				m_button_set_03.SetActive(false);
				break;

			case 3:
				m_button_set_01.SetActive(false);
				m_button_set_02.SetActive(false);
				m_button_set_03.SetActive(true);
				break;
		}
	}

	// information button
	private void ApplyItemButton(SvGachaPack btn_state)
	{
		m_item_txt.text = Localization.Get("GACHA_ITEM_GET_PLACE_DIALOG_TITLE");
		// The shop button is hidden in every listed case and left unchanged in the default case.
		// Translate is relative, so each call moves sets 02 and 03 another 0.1 units left; Start
		// calls this once.
		switch(btn_state.state_1.point_type)
		{
			// パーキ
			case POINT_TYPE_ITEM:
				m_btn_shop.gameObject.SetActive(false);
				m_btn_item.gameObject.SetActive(false);
				break;

			// パーチケ
			case POINT_TYPE_PIRATES_COIN:
				m_btn_shop.gameObject.SetActive(false);
				m_btn_item.gameObject.SetActive(true);
				m_item_icon.SetIcon(DataTableManager.GetData<IconTagData>(ICON_CATEGORY_PIRATES_COIN, 0).icon_name + "_32");
                m_item_icon_2.SetIcon(DataTableManager.GetData<IconTagData>(ICON_CATEGORY_PIRATES_COIN, 0).icon_name + "_24");
				m_button_set_02.transform.Translate(-0.1f,0f,0f);
				m_button_set_03.transform.Translate(-0.1f,0f,0f);
				break;

			// 特別なガチャチケット
			case POINT_TYPE_GACHA_TICKET_ITEM:
				m_btn_shop.gameObject.SetActive(false);
				m_btn_item.gameObject.SetActive(true);
				m_item_icon.SetIcon(DataTableManager.GetData<IconTagData>(btn_state.state_1.item_category, btn_state.state_1.item_id).icon_name + "_32");
                m_item_icon_2.SetIcon(DataTableManager.GetData<IconTagData>(btn_state.state_1.item_category, btn_state.state_1.item_id).icon_name + "_24");
				m_button_set_02.transform.Translate(-0.1f,0f,0f);
				m_button_set_03.transform.Translate(-0.1f,0f,0f);
				break;

			// ショップ
			default:
				break;
		}
	}

	// ガチャ一覧を子ウィンドウで表示
	private void OnClick_ViewList(GameObject go)
	{
		// A box gacha subscribes to the reset event so that a box redraw can rebuild the slots.
		if(gacha_content_type == GachaTypeDef.Box)
		{
			var win = GachaBoxLineupWindow.Create(m_pack_1, GachaBoxLineupWindow.Situation.NORMAL, null);
			win.eventResetCompleted += OnResetCompleted;
		}
		else
		{
			GachaItemPreviewWindow.Open( m_pack_1 );
		}
	}

	// ガチャボタン.
	private void OnClick_Gacha(SvGachaPack pack, bool selected_multi, GameObject buttonGO, ButtonType buttonType)
	{
		int count;
		// The count comes out 0 when holdings are short, and the confirm dialog is still opened
		// with it.
		SetCountForGacha(pack, selected_multi, out count);

		CreateConfirmDialog(pack, count, false);

		// ワンモア用に情報を更新する
		GachaUI.SetParentButton(buttonGO);
		// The one-more action finds the pack again from buttonType using the current slots, but it
		// reuses the selected_multi captured at the first click. BUTTON_10 resolves to pack 1
		// while pack 1 is a bulk gacha.
		GachaUI.SetGachaOneMoreAction(() => {
			count = 0;
			SvGachaPack targetPack = null;

			switch(buttonType)
			{
				case ButtonType.BUTTON_1:
				case ButtonType.BUTTON_1_2:
				case ButtonType.BUTTON_TICKET:
					targetPack = m_pack_1;
					break;

				case ButtonType.BUTTON_10:
					bool isMatomeGacha = GachaUtil.IsMatomeGacha(m_pack_1);
					targetPack = (isMatomeGacha ? m_pack_1 : m_pack_2);
					break;

				case ButtonType.BUTTON_10_2:
					targetPack = m_pack_2;
					break;

				case ButtonType.BUTTON_DISCOUNT:
					targetPack = m_pack_3;
					break;
			}

		 	SetCountForGacha(targetPack, selected_multi, out count);
			CreateConfirmDialog(targetPack, count, false);
		});
	}

	// ガチャ回数設定
	private void SetCountForGacha(SvGachaPack pack, bool selected_multi, out int count)
	{
		// The count defaults to 1. A bulk selection returns the pack's bulk number without
		// checking holdings. Otherwise holdings are compared with the price: for example, price
		// 300 against a parameter of 250 gives 0. For items, missing data or 0 held also gives 0.
		count = 1;

		SvGachaState state = GachaUtil.GetPrimaryState_BetweenG1G2(pack);
		int item_category = state.item_category;
		int item_id = state.item_id;

		if(selected_multi)
		{
			count = GachaUtil.GetMatomeNum(pack);

			return;
		}

		int price = GachaUtil.GetPrice(pack);

		if(CommonUtil.IsParameter(item_category))
		{
			if(CommonUtil.GetUserParam(item_category) < price)
			{
				count = 0;
			}
		}
		else
		{
			SvItemData data = UserDataManager.GetItemData(item_category, item_id);
			if(data == null || data.num == 0 || data.num < price)
			{
				count = 0;
			}
		}
	}

	// ガチャボタン（まとめ買い用）.
	private void OnClick_Gacha_Matome(SvGachaPack pack, GameObject buttonGO, ButtonType buttonType)
	{
		// The first click opens the dialog without a CanGacha check. The one-more action
		// recomputes the count from the slot chosen by buttonType, but it checks and opens the
		// dialog for the pack captured at the first click.
		int count = GachaUtil.GetMatomeNum(pack);
		CreateConfirmDialog(pack, count, true);

		// ワンモア用に情報を保存する
		GachaUI.SetParentButton(buttonGO);
		GachaUI.SetGachaOneMoreAction(() => {
			count = ((buttonType == ButtonType.BUTTON_1) ? GachaUtil.GetMatomeNum(m_pack_1) : GachaUtil.GetMatomeNum(m_pack_2));
			if(GachaUtil.CanGacha(pack, count))
			{
				CreateConfirmDialog(pack, count, true);
			}
		});
	}

	// ショップボタン.
	private void OnClicked_Shop(GameObject btn)
	{
		// The reply callback is empty, so closing the shop triggers nothing here.
		ShopWindow.Open(null, (ShopWindow.Reply rep) => {});
	}

	// ガチャアイテム取得先案内ボタン.
	private void OnClicked_Item(GameObject btn)
	{
		// ガチャアイテムを取得できる場所を動的に格納
		string item_name = string.Empty;
		string item_appeal = string.Empty;
		// The text depends on pack 1's point type. When the ticket data is missing, both strings
		// stay empty.
		switch(m_pack_1.state_1.point_type)
		{
			case POINT_TYPE_PIRATES_COIN:
				item_name = Localization.Get("PIRATES_POINT_TITLE");
				item_appeal = Localization.Get("PIRATES_POINT_GET_PLACE");
				break;

			case POINT_TYPE_GACHA_TICKET_ITEM:
				SvItemGachaTicketData data = BaseDataManager.GetGachaTicketData(m_pack_1.state_1.item_category, m_pack_1.state_1.item_id);
				if(data != null)
				{
					item_name = data.name;
					item_appeal = data.place_info;
				}
				break;

            default:
				item_name = string.Empty;
				item_appeal = string.Empty;
				break;
		}

		// 取得できる場所をメッセージに埋め込む
		UIDialogData dialog_data = DataTableManager.GetData<UIDialogData>(UI_DIALOG_GACHA_ITEM_GET_PLACE);
		// Item name and appeal fill placeholders 0 and 1 of the localized text, written into the
		// context field of the fetched row.
		dialog_data.context = string.Format(Localization.Get("GACHA_ITEM_GET_PLACE_DIALOG_TEXT"), item_name, item_appeal);
		
		// メッセージウインドウの表示
		DialogMessage.Open(dialog_data, null, null, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}

	// BOX再抽选后Pack替换
	private void OnResetCompleted(SvGachaPack new_pack_1) 
    {
        // 替换GachaPack
        GachaPack.Clear();
        // Only the new pack 1 and the old pack 2 are kept, and pack 2 takes the new box_gacha. Any
        // pack 3 is dropped. AddGachaPack sets need_refresh, so UpdateContent redraws the banner.
        // ApplyGachaPack sorts again, so if the new pack's id is above pack 2's id, the two swap
        // slots.
        AddGachaPack(new_pack_1);

        if (m_pack_2 != null)
        {
            m_pack_2.box_gacha = new_pack_1.box_gacha;
            AddGachaPack(m_pack_2);
        }
        
        ApplyGachaPack();
        UpdateContent();
    }
}

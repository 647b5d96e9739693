/*
 * Shows a premium gacha panel built from one or two packs held in GachaPack. ApplyGachaPack sorts
 * the packs by id and binds them to pack_1 and pack_2 and to the buttons. Start wires each button
 * to a click handler, fills the labels through UpdateContent, and only then creates the banner.
 * Click handlers compute a draw count and open a confirm dialog. Each handler also registers a
 * "one more" action that recomputes from the current pack fields. AddGachaPack only flags
 * need_refresh, and the banner's pickup lineup is rebuilt on the next UpdateContent once a banner
 * exists.
 */
using UnityEngine;
using System.Collections.Generic;


public class GachaContent_Rare : GachaContentBase
{
	public override GachaTypeDef GachaContentType { get { return GachaTypeDef.Premium; } }

	[SerializeField]
	protected UIEventListener m_preview_list_btn;
	public UILabel m_title;
	public UILabel m_title_2;
	public UILabel m_title_2_term;

	public Transform m_banner_node;

	private SvGachaPack   pack_1;
	private SvGachaPack   pack_2;

	private GachaBanner   m_banner;
	private bool          need_refresh;

	void Start()
	{
		ApplyGachaPack();

		// The branch is chosen once, here; the delegates read the pack_1 and pack_2 fields when
		// clicked, so a later ApplyGachaPack changes which packs they use but not which handler
		// runs.
		if (IsBothButtonMatome(pack_1, pack_2) == true) {
			m_button_1.Init(delegate(GameObject go) { OnClick_Gacha_BothMatome(pack_1, go, ButtonType.BUTTON_1); });
			m_button_10.Init(delegate(GameObject go) { OnClick_Gacha_BothMatome(pack_2, go, ButtonType.BUTTON_10); });
		}
		else {
			m_button_1.Init(delegate(GameObject go) { OnClick_Gacha(pack_1, false, go, ButtonType.BUTTON_1); });
			m_button_ticket.Init(delegate(GameObject go) { OnClick_Gacha(pack_1, false, go, ButtonType.BUTTON_TICKET); });

			// When pack_1 is itself a multi-draw pack, the 10 button draws pack_1 in bulk;
			// otherwise it draws pack_2 as a single draw.
			bool is_matome = GachaUtil.IsMatomeGacha(pack_1);
			if (is_matome == true) {
				m_button_10.Init(delegate(GameObject go) { OnClick_Gacha(pack_1, true, go, ButtonType.BUTTON_10); });
			}
			else {
				m_button_10.Init(delegate(GameObject go) { OnClick_Gacha(pack_2, false, go, ButtonType.BUTTON_10); });
			}
		}

		m_preview_list_btn.onClick = this.OnClick_ViewList;

		// m_banner is still null here, so UpdateContent skips the banner refresh, and need_refresh
		// keeps whatever AddGachaPack set.
		UpdateContent();

		m_banner = CreateBanner(pack_1, m_banner_node);
	}


	public override void AddGachaPack(SvGachaPack pack)
	{
		// pack_1 and pack_2 are not reassigned until ApplyGachaPack runs again.
		GachaPack.Add(pack);
		need_refresh = true;
}

	public override void UpdateContent()
	{
		// pack_1 must be set before this runs, since it is dereferenced without a check; pack_2
		// may be null.
		SetProvidePercentageButton(pack_1.id, pack_1.is_prob_btn_visible == 1);

		if (IsBothButtonMatome(pack_1, pack_2) == true) {
			SetButton_BothMatome(pack_1, pack_2);
		} else {
			SetButton(pack_1, pack_2, null);
		}

		SvGachaState state = GachaUtil.GetPrimaryState_BetweenG1G2(pack_1);
		string state_info = string.Empty;
		if (state.item_category != ItemDef.CP) { // ガチャポイントは保有数表示を行わない
			// A point_type of 2 shows the user parameter through GetResourcesStr, and 5 shows the
			// item count, or 0 when the user has no record of that item; any other type adds
			// nothing.
			if (state.point_type == 2) {
				state_info += Localization.Get("GACHA_POSSESS") + IconTagDef.Get_24(state.item_category, state.item_id) + SimFunc.GetResourcesStr(CommonUtil.GetUserParam(state.item_category));
			} else if (state.point_type == 5) {
				int pos_num = 0;
				SvItemData  pos_item = UserDataManager.GetItemData(state.item_category, state.item_id);
				if (pos_item != null) {
					pos_num = pos_item.num;
				}
				state_info += Localization.Get("GACHA_POSSESS") + IconTagDef.Get_24(state.item_category, state.item_id) + pos_num;
			}
		}

		// The second pack's holdings are appended after six spaces, so both appear on one line.
		if (pack_2 != null) {
			SvGachaState state_2 = GachaUtil.GetPrimaryState_BetweenG1G2(pack_2);
			if (state_2.point_type == 2) {
				state_info += "      " + Localization.Get("GACHA_POSSESS") + IconTagDef.Get_24(state_2.item_category, state_2.item_id) + SimFunc.GetResourcesStr(CommonUtil.GetUserParam(state_2.item_category));
			} else if (state_2.point_type == 5) {
				int pos_num = 0;
				SvItemData  pos_item_2 = UserDataManager.GetItemData(state_2.item_category, state_2.item_id);
				if (pos_item_2 != null) {
					pos_num = pos_item_2.num;
				}
				state_info += "      " + Localization.Get("GACHA_POSSESS") + IconTagDef.Get_24(state_2.item_category, state_2.item_id) + pos_num;
			}
		}

		m_label_notes.Clear();
		m_label_notes.text = string.Empty;
		// A pack message takes precedence, and the holdings text is shown only when pack_1.message
		// is empty.
		if (string.IsNullOrEmpty(pack_1.message) == false) {
			m_label_notes.SetTagText(pack_1.message);
		}
		else {
			m_label_notes.SetTagText(state_info);
		}
 
		// A non-empty term_message switches to the two-label title, with the name in m_title_2 and
		// the term beside it; otherwise only m_title is shown.
		bool is_active = string.IsNullOrEmpty(pack_1.term_message) == false;
		m_title_2.gameObject.SetActive(is_active);
		m_title_2_term.gameObject.SetActive(is_active);
		m_title.gameObject.SetActive(!is_active);

		string title_name = pack_1.name;
		if (is_active) {
			m_title_2.text = title_name;
			m_title_2_term.text = pack_1.term_message;
		}
		else {
			m_title.text = title_name;
		}

		// Only lineups with is_pickup == 1 go to the banner, and clearing the flag makes later
		// calls skip this until AddGachaPack sets it again.
		if (m_banner != null && need_refresh == true) {
			var lineups = new List<SvGachaLineup>();
			foreach(var lineup  in pack_1.lineup_list) {
				if (lineup.is_pickup == 1) {
					lineups.Add(lineup);
				}
			}

			m_banner.Refresh(pack_1.banner, lineups.ToArray());
			need_refresh = false;
		}
	}

	public override void ApplyGachaPack()
	{
		// The comparator orders packs by ascending id.
		GachaPack.Sort((SvGachaPack a, SvGachaPack b) => { return (a.id - b.id); });

		pack_1 = null;
		pack_2 = null;

		// The first pack becomes pack_1 and each later pack overwrites pack_2, so with ids 3, 1, 2
		// the sort gives 1, 2, 3, pack_1 is 1 and pack_2 is 3.
		foreach(var  pack  in GachaPack) {
			if (pack_1 == null) {
				pack_1 = pack;
				m_button_ticket.SetState(pack_1);
				m_button_1.SetState(pack_1);
			}
			else {
				pack_2 = pack;
				m_button_10.SetState(pack_2);
			}
		}
	}

	private void  OnClick_ViewList(GameObject go)
	{
		GachaItemPreviewWindow.Open(pack_1);
	}

	private void OnClick_Gacha(SvGachaPack pack, bool selected_multi, GameObject buttonGO, ButtonType buttonType)
	{
		int count = 1;
		SetCountForGacha(pack, selected_multi, out count);
		this.CreateConfirmDialog(pack,count);
		GachaUI.SetParentButton(buttonGO);
		// The one-more action ignores the pack argument and picks the pack by button type from the
		// current fields, reusing selected_multi.
		GachaUI.SetGachaOneMoreAction(() =>{
			count = 0;
			SvGachaPack current_gacha = null;
			switch (buttonType) {
				case ButtonType.BUTTON_1:
				case ButtonType.BUTTON_TICKET:
					current_gacha = pack_1;
					break;
				case ButtonType.BUTTON_10:
					//２種類のガシャが存在する場合にまとめ上げガシャで１０回引く場合は１ガシャ目を法則に引く
					bool is_matome = GachaUtil.IsMatomeGacha(pack_1);
					current_gacha = is_matome ? pack_1 : pack_2;
					break;
			}
			this.SetCountForGacha(current_gacha, selected_multi, out count);
			this.CreateConfirmDialog(current_gacha, count);
		});
	}

	/// <summary>
	/// Multi selection always takes the bulk count. A single draw gives 1, or 0 when holdings fall
	/// short: with a price of 300 and a parameter of 250 the count becomes 0.
	/// </summary>
	private void SetCountForGacha(SvGachaPack pack, bool selected_multi, out int count)
	{
		count = 1;
		SvGachaState state = GachaUtil.GetPrimaryState_BetweenG1G2(pack);
		int item_category = state.item_category;
		int item_id = state.item_id;
		if (selected_multi) {
			count = GachaUtil.GetMatomeNum(pack);
		}
		else {
			int price = GachaUtil.GetPrice(pack);
			if (CommonUtil.IsParameter(item_category))
			{
				if (CommonUtil.GetUserParam(item_category) < price)
				{
					count = 0;
				}
			}
			else
			{
				SvItemData data = UserDataManager.GetItemData(item_category, item_id);
				// For items, a missing record or a count of 0 also gives 0, even when the price is
				// 0.
				if ((data == null) || (data.num == 0) || (data.num < price))
				{
					count = 0;
				}
			}
		}
	}

	/// <summary>
	/// Both buttons here draw in bulk, so the count is always GetMatomeNum of the pack and the
	/// dialog is opened with the extra true flag.
	/// </summary>
	private void OnClick_Gacha_BothMatome(SvGachaPack pack, GameObject buttonGO, ButtonType buttonType)
	{
		int count = GachaUtil.GetMatomeNum(pack);
		this.CreateConfirmDialog(pack,count, true);
		GachaUI.SetParentButton(buttonGO);
		GachaUI.SetGachaOneMoreAction(() =>{
			// The 1 button repeats pack_1 and any other button repeats pack_2.
			var current_gacha = buttonType == ButtonType.BUTTON_1 ? pack_1 : pack_2;
			count = GachaUtil.GetMatomeNum(current_gacha);
			this.CreateConfirmDialog(current_gacha,count, true);
		});
	}
}

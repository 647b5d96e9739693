/*
 * Drives a box gacha panel with up to two server packs: the lowest-id pack becomes pack_1 and the
 * highest-id remaining pack becomes pack_2. Start applies the packs, wires the lineup button,
 * labels everything through UpdateContent, builds the banner and records the box's left count.
 * Button handlers look up the current packs when clicked, so a box reset that rebuilds the list in
 * OnResetCompleted is picked up without rewiring. Buttons are disabled when the box holds fewer
 * draws than their pack needs, and the banner refreshes only after packs are added or the left
 * count changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GachaContent_Box : GachaContentBase
{
	public UILabel m_title;

	public UILabel m_title_2;

	public UILabel m_title_2_term;

	public Transform m_banner_node;

	private SvGachaPack pack_1;

	private SvGachaPack pack_2;

	[SerializeField]
	private UIEventListener m_button_box_lineup;

	private GachaBanner m_banner;

	private GachaBannerBoxView m_banner_box_view;

	private int last_left_num;

	private bool need_refresh;

	public override GachaTypeDef GachaContentType
	{
		get
		{
			return GachaTypeDef.Box;
		}
	}

	/// <summary>
	/// At least one pack must be added before Start, because pack_1 is read without a null check.
	/// ApplyGachaPack has to run before UpdateContent so that pack_1 and pack_2 are set.
	/// </summary>
	private void Start()
	{
		ApplyGachaPack();
		m_button_box_lineup.onClick = OnClick_BoxLineup;
		UpdateContent();
		m_banner = CreateBanner(pack_1, m_banner_node);
		m_banner_box_view = GachaBannerBoxView.Create(m_banner);
		if (m_banner_box_view != null)
		{
			m_banner_box_view.Set(pack_1.banner);
		}
		// The baseline UpdateContent compares against to detect a change in the box contents.
		last_left_num = pack_1.box_gacha.left_num;
	}

	public override void AddGachaPack(SvGachaPack pack)
	{
		base.GachaPack.Add(pack);
		// Marks the banner for a refresh on the next UpdateContent.
		need_refresh = true;
	}

	protected override void SetButton_BothMatome(SvGachaPack pack_1, SvGachaPack pack_2)
	{
		// Wires the click handlers before the base call labels the buttons. Each handler keeps its
		// own pack and ButtonType for the one-more action.
		m_button_1.Init(delegate(GameObject go)
		{
			OnClick_Gacha_BothMatome(pack_1, go, ButtonType.BUTTON_1);
		});
		m_button_10.Init(delegate(GameObject go)
		{
			OnClick_Gacha_BothMatome(pack_2, go, ButtonType.BUTTON_10);
		});
		base.SetButton_BothMatome(pack_1, pack_2);
	}

	protected override void SetButton(SvGachaPack pack_1, SvGachaPack pack_2, SvGachaPack pack_3 = null)
	{
		bool is_matome = GachaUtil.IsMatomeGacha(pack_1);
		// The handlers call GetPack1 and GetPack2 at click time, so they follow later
		// ApplyGachaPack calls. is_matome, however, is fixed when the handlers are wired.
		m_button_1.Init(delegate
		{
			OnClick_Gacha(GetPack1());
		});
		m_button_ticket.Init(delegate
		{
			OnClick_Gacha(GetPack1());
		});
		m_button_10.Init(delegate
		{
			OnClick_Gacha(GetPack2(is_matome), true);
		});
		base.SetButton(pack_1, pack_2);
		// A button is enabled only while the box still holds at least one full draw of its pack.
		m_button_ticket.SetEnable(IsEnoughLeftNum(GetPack1()));
		m_button_1.SetEnable(IsEnoughLeftNum(GetPack1()));
		m_button_10.SetEnable(IsEnoughLeftNum(GetPack2(is_matome)));
	}

	public override void UpdateContent()
	{
		// Must come first, because it decides which label m_label_notes refers to before that
		// label is cleared and written.
		SetProvidePercentageButton(pack_1.id, pack_1.is_prob_btn_visible == 1);
		m_label_notes.Clear();
		m_label_notes.text = string.Empty;
		if (IsBothButtonMatome(pack_1, pack_2))
		{
			SetButton_BothMatome(pack_1, pack_2);
		}
		else
		{
			SetButton(pack_1, pack_2);
		}
		string text = string.Empty;
		SvGachaState primary_state = GachaUtil.GetPrimaryState_BetweenG1G2(pack_1);
		// pack_1's holdings are shown only when its item is not CP. point_type 2 shows the user
		// parameter; point_type 5 shows the item count, or 0 when the user has no such item.
		if (primary_state.item_category != ItemDef.CP)
		{
			if (primary_state.point_type == 2)
			{
				text = text + Localization.Get("GACHA_POSSESS") + IconTagDef.Get_24(primary_state.item_category, primary_state.item_id) + SimFunc.GetResourcesStr(CommonUtil.GetUserParam(primary_state.item_category));
			}
			else if (primary_state.point_type == 5)
			{
				int item_num = 0;
				SvItemData item_data = UserDataManager.GetItemData(primary_state.item_category, primary_state.item_id);
				if (item_data != null)
				{
					item_num = item_data.num;
				}
				text = text + Localization.Get("GACHA_POSSESS") + IconTagDef.Get_24(primary_state.item_category, primary_state.item_id) + item_num;
			}
		}
		if (pack_2 != null)
		{
			// pack_2's holdings are added after a spacing gap, and unlike pack_1 they have no CP
			// check.
			SvGachaState primary_state_2 = GachaUtil.GetPrimaryState_BetweenG1G2(pack_2);
			if (primary_state_2.point_type == 2)
			{
				text = text + "      " + Localization.Get("GACHA_POSSESS") + IconTagDef.Get_24(primary_state_2.item_category, primary_state_2.item_id) + SimFunc.GetResourcesStr(CommonUtil.GetUserParam(primary_state_2.item_category));
			}
			else if (primary_state_2.point_type == 5)
			{
				int item_num_2 = 0;
				SvItemData item_data_2 = UserDataManager.GetItemData(primary_state_2.item_category, primary_state_2.item_id);
				if (item_data_2 != null)
				{
					item_num_2 = item_data_2.num;
				}
				text = text + "      " + Localization.Get("GACHA_POSSESS") + IconTagDef.Get_24(primary_state_2.item_category, primary_state_2.item_id) + item_num_2;
			}
		}
		// A pack message, when present, is shown instead of the holdings text.
		if (!string.IsNullOrEmpty(pack_1.message))
		{
			m_label_notes.SetTagText(pack_1.message);
		}
		else
		{
			m_label_notes.SetTagText(text);
		}
		bool has_term = !string.IsNullOrEmpty(pack_1.term_message);
		m_title_2.gameObject.SetActive(has_term);
		m_title_2_term.gameObject.SetActive(has_term);
		m_title.gameObject.SetActive(!has_term);
		string title = pack_1.name;
		if (has_term)
		{
			m_title_2.text = title;
			m_title_2_term.text = pack_1.term_message;
		}
		else
		{
			m_title.text = title;
		}
		// Refreshes only when a banner exists and either packs were added or the left count
		// differs from the recorded one, e.g. 30 recorded and 29 now. Both markers are reset
		// afterwards.
		if (m_banner != null && (need_refresh || last_left_num != pack_1.box_gacha.left_num))
		{
			List<SvGachaLineup> pickup_list = new List<SvGachaLineup>();
			foreach (SvGachaLineup lineup in pack_1.lineup_list)
			{
				if (lineup.is_pickup == 1)
				{
					pickup_list.Add(lineup);
				}
			}
			m_banner.Refresh(pack_1.banner, pickup_list.ToArray());
			if ((bool)m_banner_box_view)
			{
				m_banner_box_view.Set(pack_1.banner);
			}
			last_left_num = pack_1.box_gacha.left_num;
			need_refresh = false;
		}
	}

	public override void ApplyGachaPack()
	{
		// Sorting by ascending id gives a fixed assignment. For example, ids 7, 3 and 5 give
		// pack_1 = 3 and pack_2 = 7, because each later pack overwrites pack_2.
		base.GachaPack.Sort((SvGachaPack a, SvGachaPack b) => a.id - b.id);
		pack_1 = null;
		pack_2 = null;
		foreach (SvGachaPack item in base.GachaPack)
		{
			if (pack_1 == null)
			{
				pack_1 = item;
				m_button_ticket.SetState(pack_1);
				m_button_1.SetState(pack_1);
			}
			else
			{
				pack_2 = item;
				m_button_10.SetState(pack_2);
			}
		}
	}

	private SvGachaPack GetPack1()
	{
		return pack_1;
	}

	private SvGachaPack GetPack2(bool is_matome)
	{
		// For a matome pack_1, the 10 button draws from pack_1 as well.
		return (!is_matome) ? pack_2 : pack_1;
	}

	protected override void SetMatomeGachaButton(SvGachaPack gacha_pack, string single_text)
	{
		base.SetMatomeGachaButton(gacha_pack, single_text);
		// After the base call labels the buttons, all three are enabled only while the box has any
		// draws left.
		int left_num = gacha_pack.box_gacha.left_num;
		bool has_stock = left_num > 0;
		m_button_ticket.SetEnable(has_stock);
		m_button_1.SetEnable(has_stock);
		m_button_10.SetEnable(has_stock);
	}

	private bool IsEnoughLeftNum(SvGachaPack pack)
	{
		// A missing pack counts as not enough. For example, left_num 5 with num 10 gives false.
		if (pack != null)
		{
			return pack.box_gacha.left_num >= pack.num;
		}
		return false;
	}

	private void OnClick_BoxLineup(GameObject go)
	{
		GachaBoxLineupWindow gachaBoxLineupWindow = GachaBoxLineupWindow.Create(pack_1, GachaBoxLineupWindow.Situation.NORMAL);
		gachaBoxLineupWindow.eventResetCompleted += OnResetCompleted;
	}

	private void OnResetCompleted(SvGachaPack new_pack_1)
	{
		// Rebuilds the list from the reset pack and copies its box state onto pack_2, so both
		// share the new counts. pack_2 has to be read before ApplyGachaPack reassigns it, and each
		// AddGachaPack marks the banner for a refresh.
		base.GachaPack.Clear();
		AddGachaPack(new_pack_1);
		if (pack_2 != null)
		{
			pack_2.box_gacha = new_pack_1.box_gacha;
			AddGachaPack(pack_2);
		}
		ApplyGachaPack();
		UpdateContent();
	}

	private void OnClick_Gacha(SvGachaPack pack, bool selected_multi = false)
	{
		// For a matome pack, the multi button draws GetMatomeNum, and the single button draws 1,
		// or 0 when the held parameter or item count is below GetPrice. A non-matome pack always
		// draws GetMatomeNum.
		int count = 1;
		SvGachaState primary_state = GachaUtil.GetPrimaryState_BetweenG1G2(pack);
		int item_category = primary_state.item_category;
		int item_id = primary_state.item_id;
		bool is_matome = GachaUtil.IsMatomeGacha(pack);
		if (is_matome)
		{
			if (selected_multi)
			{
				count = GachaUtil.GetMatomeNum(pack);
			}
			else
			{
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
					SvItemData itemData = UserDataManager.GetItemData(item_category, item_id);
					if (itemData == null || itemData.num < price)
					{
						count = 0;
					}
				}
			}
		}
		else
		{
			count = GachaUtil.GetMatomeNum(pack);
		}
		CreateConfirmDialog(pack, count, true);
	}

	private void OnClick_Gacha_BothMatome(SvGachaPack pack, GameObject buttonGO, ButtonType buttonType)
	{
		int count = GachaUtil.GetMatomeNum(pack);
		CreateConfirmDialog(pack, count, true);
		GachaUI.SetParentButton(buttonGO);
		// When it runs, the one-more action chooses pack_1 or pack_2 by button type, so it uses
		// the packs current at that moment, and it recomputes the count.
		GachaUI.SetGachaOneMoreAction(delegate
		{
			SvGachaPack button_pack = (buttonType == ButtonType.BUTTON_1) ? pack_1 : pack_2;
			count = GachaUtil.GetMatomeNum(button_pack);
			CreateConfirmDialog(button_pack, count, true);
		});
	}
}

/*
 * Drives a gacha panel that uses a single pack, the first one in the list. Start applies the pack,
 * wires the single, 1 and 10 buttons to that same pack (only the 10 button requests a multi draw),
 * creates the banner and then fills the labels through UpdateContent. UpdateContent shows the rate
 * link, labels the buttons by matome count, shows the user's holding of the state_1 currency, and
 * chooses between the plain title and the title with a term line.
 */
using System;
using UnityEngine;

public class GachaContent_Free : GachaContentBase
{
	public GachaButton m_button_single;

	public UILabel m_title;

	public UILabel m_title_2;

	public UILabel m_title_2_term;

	public GameObject m_title_root;

	public GameObject m_title_2_root;

	public Transform m_banner_node;

	private SvGachaPack m_gacha_pack;

	private GachaBanner m_banner;

	public override GachaTypeDef GachaContentType
	{
		get
		{
			return GachaTypeDef.Normal;
		}
	}

	private void Start()
	{
		ApplyGachaPack();
		m_button_single.Init(delegate
		{
			OnClick_Gacha(m_gacha_pack);
		});
		m_button_1.Init(delegate
		{
			OnClick_Gacha(m_gacha_pack);
		});
		m_button_10.Init(delegate
		{
			OnClick_Gacha(m_gacha_pack, true);
		});
		m_banner = CreateBanner(m_gacha_pack, m_banner_node);
		UpdateContent();
	}

	public override void AddGachaPack(SvGachaPack pack)
	{
		// Only stores the pack; nothing is shown until ApplyGachaPack picks it up.
		base.GachaPack.Add(pack);
	}

	public override void UpdateContent()
	{
		// Runs before the notes label is written, because it decides which label m_label_notes
		// refers to.
		SetProvidePercentageButton(m_gacha_pack.id, m_gacha_pack.is_prob_btn_visible == 1);
		UpdateGachaButton();
		int item_category = m_gacha_pack.state_1.item_category;
		int item_id = m_gacha_pack.state_1.item_id;
		m_label_notes.SetTagText(Localization.Get("GACHA_POSSESS") + IconTagDef.Get_24(item_category, item_id) + SimFunc.GetResourcesStr(CommonUtil.GetUserParam(item_category)));
		bool has_term = !string.IsNullOrEmpty(m_gacha_pack.term_message);
		m_title_root.SetActive(!has_term);
		m_title_2_root.SetActive(has_term);
		m_title_2.gameObject.SetActive(has_term);
		m_title_2_term.gameObject.SetActive(has_term);
		m_title.gameObject.SetActive(!has_term);
		string text = m_gacha_pack.name;
		if (has_term)
		{
			m_title_2.text = text;
			m_title_2_term.text = m_gacha_pack.term_message;
		}
		else
		{
			m_title.text = text;
		}
	}

	public override void ApplyGachaPack()
	{
		// Keeps the previous pack when the list is empty; otherwise it takes the first pack and
		// ignores the rest.
		if (0 < base.GachaPack.Count)
		{
			m_gacha_pack = base.GachaPack[0];
			m_button_1.SetState(m_gacha_pack);
			m_button_single.SetState(m_gacha_pack);
		}
	}

	private void UpdateGachaButton()
	{
		// Matome counts of 0 and 1 show only the single button. Larger counts show the 1 and 10
		// pair, e.g. count 10 at price 200 labels the 10 button with 2000. The single caption is
		// always count 1 at state_1's discounted price.
		int matomeNum = GachaUtil.GetMatomeNum(m_gacha_pack);
		string text = Localization.Get("GACHA_NUM");
		string single_text = string.Format(text, 1) + IconTagDef.Get_32(m_gacha_pack.state_1.item_category, m_gacha_pack.state_1.item_id) + SimFunc.GetResourcesStr(m_gacha_pack.state_1.discounted_point);
		if (matomeNum == 0)
		{
			m_button_single.SetActive(true);
			m_button_1.SetActive(false);
			m_button_10.SetActive(false);
			m_button_single.SetName(single_text);
			m_button_single.SetImage();
		}
		else if (matomeNum == 1)
		{
			m_button_single.SetActive(true);
			m_button_1.SetActive(false);
			m_button_10.SetActive(false);
			m_button_single.SetName(single_text);
			m_button_single.SetImage();
		}
		else
		{
			m_button_single.SetActive(false);
			m_button_1.SetActive(true);
			m_button_10.SetActive(true);
			m_button_1.SetName(single_text);
			m_button_1.SetImage();
			m_button_10.SetName(string.Format(text, matomeNum) + IconTagDef.Get_32(m_gacha_pack.state_1.item_category, m_gacha_pack.state_1.item_id) + SimFunc.GetResourcesStr(GachaUtil.GetPrice(m_gacha_pack) * matomeNum));
			m_button_10.SetImage();
		}
	}

	private void OnClick_Gacha(SvGachaPack pack, bool selected_multi = false)
	{
		// The multi button draws GetMatomeNum. The other buttons draw 1, or 0 when the held
		// parameter or item count is below GetPrice.
		int count = 1;
		SvGachaState primary_state = GachaUtil.GetPrimaryState_BetweenG1G2(pack);
		int item_category = primary_state.item_category;
		int item_id = primary_state.item_id;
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
		CreateConfirmDialog(pack, count, false);
	}
}

/*
 * Dialog shown when the player lacks stamina, PvP cost or GA cost, offering to cancel, spend CP or
 * use an item. Open builds it from a prefab, stores the two callbacks, lets Set fill in the texts
 * and buttons for the chosen mode, then opens it. While it is shown, OnUpdate rewrites the body
 * each frame from StaminaManager's remaining-text fields, so that line follows their changes. A
 * button click plays a sound, closes the window and reports a Reply through m_closed; the window
 * destroys itself once closed, so each instance is used once.
 */
using UnityEngine;
using System;

public class StaminaRecoveryDialog : WindowContentBase
{
	public UICustomLabel	m_text;
	public UIEventListener 	m_cancel_button;
	public UIEventListener 	m_cp_button;
	public UIEventListener 	m_potion_button;

	public UICustomLabel	m_cancel_button_text;
	public UICustomLabel	m_cp_button_text;
	public UICustomLabel	m_potion_button_text;

    public CampaignPartsPercent m_campain_stamina;
    public CampaignPartsPercent m_campain_pvpcost;
    public CampaignPartsPercent m_campain_gacost;

	public Action m_opened;
	public Action<Reply> m_closed;

	public enum Reply
	{
		Cancel = 0,
		UseCp,
		UsePotion,
	};

	private bool m_is_pvp;
	private bool m_is_ga;

	/// <summary>
	/// The title checks only_recover, then is_pvp, then is_ga. The body, campaign part and item
	/// check is_pvp before is_ga, so with both set the PvP variant wins. Only one of the three
	/// campaign parts is left active.
	/// </summary>
	public void Set(int cp_cost, bool only_recover, bool is_pvp, bool is_ga)
	{
		m_is_pvp = is_pvp;
		m_is_ga = is_ga;
		//タイトル
		if (only_recover)
			m_window.TitleText = Localization.Get("DIALOG_RECOVER_STAMINA_TITLE");
		else if (is_pvp)
			m_window.TitleText = Localization.Get("DIALOG_LESS_PVPCOST_TITLE");
		else if (is_ga)
			m_window.TitleText = Localization.Get("DIALOG_LESS_GACOST_TITLE");
		else
			m_window.TitleText = Localization.Get("DIALOG_LESS_STAMINA_TITLE");

		SvItemData itemdata = null;
		// num stays 0 when the user has no data for the item, which disables the potion button
		// below.
		int num = 0;
		// In each mode, this id and that mode's item type feed both the count lookup and the icon
		// tag.
		int id = 0;

		if (is_pvp)
		{
			//本文
			m_text.SetTagText(Localization.Get("DIALOG_LESS_PVPCOST_CONTEXT") + "\n" + StaminaManager.s_bp_remain_text);
			//CPボタン
			m_campain_pvpcost.SetNumber(Localization.Get("DIALOG_LESS_STAMINA_BUTTON_USE_CP") + "\n<icon=font_gem_icon_32>{0}", cp_cost);
			m_campain_pvpcost.gameObject.SetActive(true);
			m_campain_stamina.gameObject.SetActive(false);
			m_campain_gacost.gameObject.SetActive(false);

			//ポーションボタン
			itemdata = UserDataManager.GetItemData(9, id);
			string potion_icon_tag = IconTagDef.Get_32(9, id);
			if (itemdata != null)
			{
				num = itemdata.num;
			}
			m_potion_button_text.SetTagText(Localization.Get("DIALOG_LESS_STAMINA_BUTTON_USE_POTION") + "\n" + potion_icon_tag + num);
		}
		else if (is_ga)
		{
			m_text.SetTagText(Localization.Get("DIALOG_LESS_GACOST_CONTEXT") + "\n" + StaminaManager.s_gap_remain_text);
			m_campain_gacost.SetNumber(Localization.Get("DIALOG_LESS_STAMINA_BUTTON_USE_CP") + "\n<icon=font_gem_icon_32>{0}", cp_cost);
			m_campain_pvpcost.gameObject.SetActive(false);
			m_campain_stamina.gameObject.SetActive(false);
			m_campain_gacost.gameObject.SetActive(true);

			itemdata = UserDataManager.GetItemData(30, id);
			string potion_icon_tag = IconTagDef.Get_32(30, id);
			if (itemdata != null)
			{
				num = itemdata.num;
			}
			m_potion_button_text.SetTagText(Localization.Get("DIALOG_LESS_STAMINA_BUTTON_USE_POTION") + "\n" + potion_icon_tag + num);
		}
		else
		{
			m_text.SetTagText(Localization.Get("DIALOG_LESS_STAMINA_CONTEXT") + "\n" + StaminaManager.s_stamina_remain_text);
			m_campain_stamina.SetNumber(Localization.Get("DIALOG_LESS_STAMINA_BUTTON_USE_CP") + "\n<icon=font_gem_icon_32>{0}", cp_cost);
			m_campain_pvpcost.gameObject.SetActive(false);
			m_campain_stamina.gameObject.SetActive(true);
			m_campain_gacost.gameObject.SetActive(false);

			itemdata = UserDataManager.GetItemData(8, id);
			string potion_icon_tag = IconTagDef.Get_32(8, id);
			if (itemdata != null)
			{
				num = itemdata.num;
			}
			m_potion_button_text.SetTagText(Localization.Get("DIALOG_LESS_STAMINA_BUTTON_USE_POTION") + "\n" + potion_icon_tag + num);
		}

		//キャンセル
		m_cancel_button_text.SetTagText(Localization.Get("DIALOG_LESS_STAMINA_BUTTON_CANCEL"));
		
		// Handlers are added with +=, so calling Set twice on one instance would fire each choice
		// more than once.
		m_cancel_button	.onClick += OnClickCancel;
		m_cp_button		.onClick += OnClickUseCP;
		// With no items, the potion button gets no handler and is disabled instead.
		if (num > 0)
		{
			m_potion_button.onClick += OnClickUsePotion;
		}
		else
		{
			m_potion_button.gameObject.GetComponent<UIButton>().isEnabled = false;
		}
	}

	protected override void OnUpdate()
	{
		if (m_is_pvp)
		{
			m_text.SetTagText(Localization.Get("DIALOG_LESS_PVPCOST_CONTEXT") + "\n" + StaminaManager.s_bp_remain_text);
		}
		else if(m_is_ga)
		{
			m_text.SetTagText(Localization.Get("DIALOG_LESS_GACOST_CONTEXT") + "\n" + StaminaManager.s_gap_remain_text);
		}
		else
		{
			m_text.SetTagText(Localization.Get("DIALOG_LESS_STAMINA_CONTEXT") + "\n" + StaminaManager.s_stamina_remain_text);
		}
		base.OnUpdate();
	}

	private void OnClickCancel(GameObject go)
	{
		SeManager.PlayCancel();
		Close();
		// m_closed is called without a null check, so Open must be given a closed callback.
		m_closed(Reply.Cancel);
	}

	private void OnClickUseCP(GameObject go)
	{
		SeManager.PlaySelect();
		Close();
		m_closed(Reply.UseCp);
	}
	
	private void OnClickUsePotion(GameObject go)
	{
		SeManager.PlaySelect();
		Close();
		m_closed(Reply.UsePotion);
	}

	protected override void OnOpend()
	{
		base.OnOpend();
		if (m_opened != null)
			m_opened();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		// The window is destroyed after the base close, so a closed dialog is never reopened;
		// showing it again means calling Open.
		DestroyWindow();
	}

	// Open.
	//--------------------------------------------------
	public static StaminaRecoveryDialog Open(int cp_cost, Action opened, bool only_recover, bool is_pvp, bool is_ga, Action<Reply> closed)
	{
		string node_path = "Assets/Resources/Prefabs/Interfaces/Common/stamina_recovery_dialog.prefab";
		StaminaRecoveryDialog instance = WindowBase.Create<StaminaRecoveryDialog>(node_path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, "dialog_stamina_recovery");

		instance.m_opened = opened;
		instance.m_closed = closed;
		// Set runs before Open, so the texts and buttons are filled in before the dialog appears.
		instance.Set(cp_cost, only_recover, is_pvp, is_ga);
		instance.Open();
		return instance;
	}
}

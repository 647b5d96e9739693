/*
 * Holds the server gacha packs a subclass adds, wraps each purchase button in GachaButton, and
 * offers helpers that label the buttons, confirm a draw and show the drop-rate link. Subclasses
 * implement AddGachaPack, ApplyGachaPack and UpdateContent and use SetButton, SetButton_BothMatome
 * or SetMatomeGachaButton to set which buttons are visible and what they say. Setup must supply
 * the executor before any confirm dialog opens, because a positive reply passes the pack and count
 * to it through DoGacha. SetProvidePercentageButton also chooses which notes label m_label_notes
 * refers to, so it must run before that label is written.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public abstract class GachaContentBase2 : MonoBehaviour
{
	/// <summary>
	/// Wraps one purchase button: its click listener, its caption label, and an optional sale badge
	/// with its own label.
	/// </summary>
	[Serializable]
	public class GachaButton
	{
		public UIEventListener m_button;

		public UICustomLabel m_label;

		public GameObject m_sale_badge;

		public UICustomLabel m_sale_label;

		/// <summary>
		/// Set from the pack's state_1 by SetState; the badge text reads its point fields.
		/// </summary>
		private SvGachaState m_state;

		public void SetState(SvGachaPack btn_state)
		{
			m_state = btn_state.state_1;
			if (IsSale())
			{
				string text = string.Empty;
				// The icon depends on point_type: 3 uses the CP icon, 2 the free gacha point icon
				// and 5 the state's own item; any other value adds no icon.
				switch (m_state.point_type)
				{
				case 3:
					text += IconTagDef.Get_20(ItemDef.CP, 0);
					break;
				case 2:
					text += IconTagDef.Get_20(ItemDef.FREE_GACHA_POINT, 0);
					break;
				case 5:
					text += IconTagDef.Get_20(m_state.item_category, m_state.item_id);
					break;
				}
				// The saved amount is point minus discounted_point followed by OFF on a new line.
				// For example, point 300 and discounted_point 200 show 100 and OFF.
				text = text + (m_state.point - m_state.discounted_point) + "\nOFF";
				// The label text is written only while the label is active and enabled, but the
				// badge is shown either way.
				if (m_sale_label.isActiveAndEnabled)
				{
					m_sale_label.SetTagText(text);
				}
				m_sale_badge.SetActive(true);
			}
			else if (m_sale_badge != null)
			{
				// The null check lets buttons that have no badge assigned skip this step.
				m_sale_badge.SetActive(false);
			}
		}

		/// <summary>
		/// Replaces any earlier click handler instead of adding another one.
		/// </summary>
		public void Init(UIEventListener.VoidDelegate del)
		{
			m_button.onClick = del;
		}

		public void SetName(string text)
		{
			m_label.Clear();
			m_label.SetTagText(text);
		}

		public void SetActive(bool active)
		{
			// The object is toggled, and the badge synced, only when the state actually changes.
			// Deactivating still hides the badge afterwards, even when the button was already
			// inactive.
			if (m_button.gameObject.activeSelf != active)
			{
				m_button.gameObject.SetActive(active);
				if (IsSale())
				{
					m_sale_badge.SetActive(active);
				}
			}
			if (!active && m_sale_badge != null)
			{
				m_sale_badge.SetActive(false);
			}
		}

		public void SetEnable(bool enable)
		{
			// Inactive buttons are left alone, so calling this before SetActive(true) has no
			// effect on them. Every UIButton on the listener's object receives the same flag.
			if (m_button.gameObject.activeSelf)
			{
				foreach (UIButton button in m_button.GetComponents<UIButton>())
				{
					button.isEnabled = enable;
				}
			}
		}

		private bool IsSale()
		{
			return false;
		}
	}

	/// <summary>
	/// Set by Setup; DoGacha and CreateConfirmDialog read it.
	/// </summary>
	protected GachaExecutor executor;

	protected GachaPageBase owner;

	public GachaButton m_button_01;

	public GachaButton m_button_02;

	public GachaButton m_button_03;

	public GachaButton m_button_1;

	public GachaButton m_button_10;

	public GachaButton m_button_ticket;

	[SerializeField]
	private UICustomLabel notes;

	[SerializeField]
	private UICustomLabel notes_2;

	/// <summary>
	/// Points at notes or notes_2 depending on the last SetProvidePercentageButton call, so any
	/// write to it must come after that call.
	/// </summary>
	[HideInInspector]
	public UICustomLabel m_label_notes;

	public Transform m_provide_on_root;

	public Transform m_provide_off_root;

	public UIEventListener m_provide_percentage_button;

	public UILabel m_provide_percentage_label;

	private List<SvGachaPack> gacha_pack;

	public List<SvGachaPack> GachaPack
	{
		get
		{
			return gacha_pack;
		}
	}

	public abstract GachaTypeDef GachaContentType { get; }

	public abstract void ApplyGachaPack();

	public abstract void UpdateContent();

	public abstract void AddGachaPack(SvGachaPack pack);

	/// <summary>
	/// The list is created here, so GachaPack is never null, even before any pack is added.
	/// </summary>
	protected GachaContentBase2()
	{
		gacha_pack = new List<SvGachaPack>();
	}

	/// <summary>
	/// Starts with the rate button hidden, which also makes m_label_notes refer to notes_2 from the
	/// start.
	/// </summary>
	protected virtual void Awake()
	{
		SetProvidePercentageButton(0, false);
	}

	/// <summary>
	/// Does nothing when Setup supplied no executor.
	/// </summary>
	protected void DoGacha(SvGachaPack pack, int count)
	{
		if (!(executor == null))
		{
			executor.DoGacha(pack, count);
		}
	}

	public void Setup(GachaPageBase owner, GachaExecutor exec)
	{
		this.owner = owner;
		executor = exec;
	}

	protected GachaBanner CreateBanner(SvGachaPack pack, Transform banner_parent)
	{
		UnityEngine.Object banner_prefab = null;
		if (banner_prefab != null)
		{
			GameObject banner_object = (GameObject)UnityEngine.Object.Instantiate(banner_prefab);
			banner_object.transform.parent = banner_parent;
			banner_object.transform.localScale = UnityEngine.Vector3.one;
			banner_object.transform.localPosition = UnityEngine.Vector3.zero;
			List<SvGachaLineup> pickup_list = new List<SvGachaLineup>();
			foreach (SvGachaLineup lineup in pack.lineup_list)
			{
				if (lineup.is_pickup == 1)
				{
					pickup_list.Add(lineup);
				}
			}
			GachaBanner banner = banner_object.GetComponent<GachaBanner>();
			banner.Init(pack.banner, pickup_list.ToArray(), false);
			return banner;
		}
		return null;
	}

	protected void CreateConfirmDialog(SvGachaPack pack, int count, bool is_box)
	{
		// Returns without opening a dialog while a draw is running or when GachaUtil.CanGacha
		// rejects the pack and count. It reads IsExecuting directly, so Setup must have run first.
		if (!executor.IsExecuting && GachaUtil.CanGacha(pack, count))
		{
			DialogBase.SetContextFormatStrings(new string[2]
			{
				pack.name,
				count.ToString()
			});
			SvGachaState primary_state = GachaUtil.GetPrimaryState_BetweenG1G2(pack);
			// The total shown on the accept button. For example, price 300 and count 10 give 3000.
			int total_price = GachaUtil.GetPrice(pack) * count;
			DialogBase.SetButtonAcceptFormatString(new string[2]
			{
				IconTagDef.Get_32(primary_state.item_category, primary_state.item_id),
				SimFunc.GetResourcesStr(total_price)
			});
			// The dialog table id depends on is_box and on whether direction_type is 1: box packs
			// use 22 or 23, and all other packs use 13 or 14.
			int id;
			if (is_box)
			{
				if (pack.direction_type == 1)
				{
					id = 22;
				}
				else
				{
					id = 23;
				}
			}
			else if (pack.direction_type == 1)
			{
				id = 13;
			}
			else
			{
				id = 14;
			}
			UIDialogData data = DataTableManager.GetData<UIDialogData>(id);
			data.alignment = NGUIText.Alignment.Center;
			DialogMessage.Open(data, null, delegate(WindowResponse.Reply rep)
			{
				// Only a Positive reply starts the draw; any other reply does nothing here.
				if (rep == WindowResponse.Reply.Positive)
				{
					DoGacha(pack, count);
				}
			}, true);
		}
	}

	protected bool IsAllButtonMatome(SvGachaPack pack_1, SvGachaPack pack_2, SvGachaPack pack_3)
	{
		// Returns false when any pack is missing; otherwise it returns true only if
		// GachaUtil.IsMatomeGacha holds for all three packs.
		if (pack_1 == null || pack_2 == null || pack_3 == null)
		{
			return false;
		}
		return GachaUtil.IsMatomeGacha(pack_1) && GachaUtil.IsMatomeGacha(pack_2) && GachaUtil.IsMatomeGacha(pack_3);
	}

	protected virtual void SetMatomeGachaButton(SvGachaPack gacha_pack, string single_text)
	{
		int matomeNum = GachaUtil.GetMatomeNum(gacha_pack);
		string text = Localization.Get("GACHA_NUM");
		// Matome counts of 0 and 1 both show only the ticket button. Larger counts show the 1 and
		// 10 buttons, and the 10 button's price is GetPrice times the count, e.g. 300 × 10 = 3000.
		// Its icon comes from state_1, not from the primary state.
		if (matomeNum == 0)
		{
			m_button_ticket.SetActive(true);
			m_button_1.SetActive(false);
			m_button_10.SetActive(false);
			m_button_ticket.SetName(single_text);
		}
		else if (matomeNum == 1)
		{
			m_button_ticket.SetActive(true);
			m_button_1.SetActive(false);
			m_button_10.SetActive(false);
			m_button_ticket.SetName(single_text);
		}
		else
		{
			m_button_ticket.SetActive(false);
			m_button_1.SetActive(true);
			m_button_10.SetActive(true);
			m_button_1.SetName(single_text);
			m_button_10.SetName(string.Format(text, matomeNum) + IconTagDef.Get_32(gacha_pack.state_1.item_category, gacha_pack.state_1.item_id) + SimFunc.GetResourcesStr(GachaUtil.GetPrice(gacha_pack) * matomeNum));
		}
	}

	protected virtual void SetButton_BothMatome(SvGachaPack pack_1, SvGachaPack pack_2)
	{
		m_button_ticket.SetActive(false);
		m_button_1.SetActive(true);
		m_button_10.SetActive(true);
		string text = Localization.Get("GACHA_NUM");
		// Mathf.Max keeps the count at 1 or more, so a pack with a matome number of 0 is labelled
		// as one draw at GetPrice × 1.
		int matome_num_1 = Mathf.Max(1, GachaUtil.GetMatomeNum(pack_1));
		m_button_1.SetName(string.Format(text, matome_num_1) + IconTagDef.Get_32(pack_1.state_1.item_category, pack_1.state_1.item_id) + SimFunc.GetResourcesStr(GachaUtil.GetPrice(pack_1) * matome_num_1));
		int matome_num_2 = Mathf.Max(1, GachaUtil.GetMatomeNum(pack_2));
		m_button_10.SetName(string.Format(text, matome_num_2) + IconTagDef.Get_32(pack_2.state_1.item_category, pack_2.state_1.item_id) + SimFunc.GetResourcesStr(GachaUtil.GetPrice(pack_2) * matome_num_2));
	}

	protected virtual void SetButton(SvGachaPack pack_1, SvGachaPack pack_2)
	{
		bool is_matome = GachaUtil.IsMatomeGacha(pack_1);
		SvGachaState primary_state = GachaUtil.GetPrimaryState_BetweenG1G2(pack_1);
		// A ticket is usable when the primary state has point_type 5 and GachaUtil reports at
		// least one play from the resource the user holds.
		bool has_ticket = GachaUtil.GetPlayableNumPerResource(primary_state) > 0 && primary_state.point_type == 5;
		// The ticket button is shown on its own when a ticket is usable or when there is a single
		// non-matome pack. Otherwise the 1 and 10 pair is shown.
		bool use_ticket_button = has_ticket || (!is_matome && pack_2 == null);
		m_button_ticket.SetActive(use_ticket_button);
		m_button_1.SetActive(!use_ticket_button);
		m_button_10.SetActive(!use_ticket_button);
		string text = Localization.Get("GACHA_NUM");
		// The single caption uses pack_1.num and the primary state's discounted price.
		string singleText = string.Format(text, pack_1.num) + IconTagDef.Get_32(primary_state.item_category, primary_state.item_id) + SimFunc.GetResourcesStr(primary_state.discounted_point);
		if (has_ticket)
		{
			if (is_matome)
			{
				// SetMatomeGachaButton sets the button visibility again, which overrides the
				// choice made above.
				SetMatomeGachaButton(pack_1, singleText);
			}
			else
			{
				m_button_ticket.SetName(singleText);
			}
		}
		else if (is_matome)
		{
			SetMatomeGachaButton(pack_1, singleText);
		}
		else if (pack_2 != null)
		{
			m_button_1.SetName(singleText);
			SvGachaState primary_state_2 = GachaUtil.GetPrimaryState_BetweenG1G2(pack_2);
			int count = pack_2.num;
			int price = primary_state_2.discounted_point;
			// When pack_2's state_2 has point_type 4, the caption shows the matome count and the
			// total, e.g. count 10 at 300 each shows 10 and 3000. Otherwise it shows pack_2.num
			// and a single discounted price.
			if (pack_2.state_2.point_type == 4)
			{
				count = GachaUtil.GetMatomeNum(pack_2);
				price = count * primary_state_2.discounted_point;
			}
			string name = string.Format(text, count) + IconTagDef.Get_32(primary_state_2.item_category, primary_state_2.item_id) + SimFunc.GetResourcesStr(price);
			m_button_10.SetName(name);
		}
		else
		{
			m_button_ticket.SetName(singleText);
		}
	}

	/// <summary>
	/// Switches between the on and off roots and points m_label_notes at notes when the button is
	/// visible or at notes_2 when it is hidden. When visible, it replaces the button's click
	/// handler with one that opens the rate web view for this gacha id.
	/// </summary>
	protected void SetProvidePercentageButton(int gacha_id, bool button_visible)
	{
		if (button_visible)
		{
			m_label_notes = notes;
			m_provide_on_root.gameObject.SetActive(true);
			m_provide_off_root.gameObject.SetActive(false);
			// Built from NetworkContext.commonURL and the gacha id; the click handler captures
			// this value.
			string url = NetworkContext.commonURL + "webview/GachaRateView.do?gacha_id=" + gacha_id;
			if (m_provide_percentage_label != null)
			{
				m_provide_percentage_label.text = Localization.Get("GACHA_RATE_BUTTON");
			}
			if (m_provide_percentage_button != null)
			{
				m_provide_percentage_button.onClick = delegate
				{
					SeManager.PlayOpenWindow();
					string ui_group_name = "gacha_proviede_percentage";
					// The web view is created inside a named UI group, so its close event can
					// clear the whole group in one call.
					UIManager.BeginGroup(ui_group_name);
					GameObject prefab = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Gacha/gacha_provide_webview.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
					UIManager.EndGroup();
					GachaProvidePercentageWebview webview = prefab.GetComponent<GachaProvidePercentageWebview>();
					webview.Open(url);
					webview.eventClose = delegate
					{
						UIManager.ClearGroup(ui_group_name);
					};
				};
			}
		}
		else
		{
			m_label_notes = notes_2;
			m_provide_on_root.gameObject.SetActive(false);
			m_provide_off_root.gameObject.SetActive(true);
		}
	}
}

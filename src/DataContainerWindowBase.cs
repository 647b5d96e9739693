/*
 * Window content with a confirm button that reports Accept, together with the window itself,
 * through eventWindowResponse; it also carries an untyped Data slot for the caller. On close it
 * disables every enabled BoxCollider under the window and remembers them, and on open it
 * re-enables the remembered ones. The static helpers build the button price text as an icon tag
 * plus a formatted amount. That text is colored LessResource when the player has too little and
 * JackBlack otherwise, and each helper sets a localized title.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataContainerWindowBase : WindowContentBase
{
	[SerializeField]
	protected UIEventListener m_btn_confirm;

	[SerializeField]
	protected UILabel m_btn_title;

	[SerializeField]
	protected UICustomLabel m_btn_price;

	public System.Action<WindowResponse.Reply, DataContainerWindowBase> eventWindowResponse;

	private List<Collider> disabledCollider = new List<Collider>();

	public object Data
	{
		get;
		set;
	}

	protected override void Awake()
	{
		base.Awake();
		if (m_btn_confirm != null)
		{
			m_btn_confirm.onClick = OnClick_Confirm;
		}
	}

	public override void DestroyWindow()
	{
		eventWindowResponse = null;
		base.DestroyWindow();
	}

	protected override void OnOpend()
	{
		foreach (Collider item in disabledCollider)
		{
			if (item != null)
			{
				item.enabled = true;
			}
		}
		base.OnOpend();
	}

	protected override void OnClosed()
	{
		// Clearing first keeps only the colliders this close turned off. Colliders already
		// disabled are not added, so OnOpend leaves them off.
		disabledCollider.Clear();
		foreach (BoxCollider boxCollider in base.gameObject.GetComponentsInChildren<BoxCollider>())
		{
			if (boxCollider.enabled)
			{
				disabledCollider.Add(boxCollider);
				boxCollider.enabled = false;
			}
		}
		base.OnClosed();
	}

	public void SetButtonEnable(bool enable)
	{
		UIButtonColor.State state = (enable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled);
		UIButtonColor button_color = m_btn_confirm.gameObject.GetComponent<UIButtonColor>();
		button_color.SetState(state, immediate: true);
		button_color.GetComponent<Collider>().enabled = enable;
		// A disabled button is taken off the remembered list, so reopening the window does not
		// enable its collider again.
		if (!enable)
		{
			disabledCollider.Remove(button_color.GetComponent<Collider>());
		}
	}

	public void SetButtonText(string title, string price)
	{
		if (m_btn_title != null)
		{
			m_btn_title.text = title;
		}
		if (m_btn_price != null)
		{
			m_btn_price.SetTagText(price);
		}
	}

	public void SetButtonTextOneLine(string title)
	{
		if (m_btn_title != null)
		{
			m_btn_title.text = title;
			// With no price line, the title moves to the button's local origin.
			m_btn_title.transform.localPosition = Vector3.zero;
		}
		if (m_btn_price != null)
		{
			m_btn_price.SetTagText(string.Empty);
		}
	}

	private void OnClick_Confirm(GameObject btn)
	{
		SeManager.PlaySelect();
		if (eventWindowResponse != null)
		{
			eventWindowResponse(WindowResponse.Reply.Accept, this);
		}
	}

	public static void SetButtonText_Scout(DataContainerWindowBase window, ScoutCategoryDef category, ConsumeType type, int price)
	{
		// Re-enables the button first, clearing any disabled state left from an earlier setup.
		window.SetButtonEnable(enable: true);
		string icon_tag = IconTagDef.Get_24(type);
		string resourcesStr = SimFunc.GetResourcesStr(price);
		bool is_short = false;
		// Any consume type that HasEnoghScoutResourceType does not list counts as short.
		if (!DataContainerWindowBase.HasEnoghScoutResourceType(type, price))
		{
			is_short = true;
		}
		string text = string.Format("{0} {1}", icon_tag, resourcesStr);
		string localization_id;
		// Item and design-drawing categories use the item title key; other categories use the
		// plain scout title.
		if (category == ScoutCategoryDef.Item || category == ScoutCategoryDef.DesignDrawing)
		{
			localization_id = "SCOUT_INFO_WINDOW_BUTTON_TITLE_ITEM";
		}
		else
		{
			localization_id = "SCOUT_INFO_WINDOW_BUTTON_TITLE";
		}
		if (is_short)
		{
			ColorCode.ApplyColor_String(ref text, ColorType.LessResource);
		}
		else
		{
			ColorCode.ApplyColor_String(ref text, ColorType.JackBlack);
		}
		window.SetButtonText(Localization.Get(localization_id), text);
	}

	public static SvQuestData SetButtonText_WantedPoster(DataContainerWindowBase window, int hero_id)
	{
		window.SetButtonEnable(enable: true);
		SvQuestData result = null;
		SvHeroData svHeroData = BaseDataManager.GetBaseData().heroList[hero_id];
		SvItemData itemData;
		// Legend heroes use the legend poster item. The text reads owned over required, for
		// example 3/10, which is shown in the short color.
		if (HeroUtil.IsLegendByHeroId(hero_id))
		{
			itemData = UserDataManager.GetItemData(ItemDef.HERO_WANTED_POSTER_LEGEND, hero_id);
		}
		else
		{
			itemData = UserDataManager.GetItemData(ItemDef.HERO_WANTED_POSTER, hero_id);
		}
		string text = string.Format("{0} {1}/{2}", IconTagDef.Get_24(itemData.category), itemData.num, svHeroData.wanted_poster);
		string title = string.Empty;
		// A usable poster gets the scout title and returns null. Otherwise GetMethodString
		// supplies the title and the returned quest, and a null quest disables the button.
		if (ItemUtil.CanUse(itemData))
		{
			title = Localization.Get("SCOUT_INFO_WINDOW_BUTTON_TITLE");
		}
		else
		{
			result = ItemUtil.GetMethodString(itemData, out title);
			if (result == null)
			{
				window.SetButtonEnable(enable: false);
			}
		}
		if (itemData.num < svHeroData.wanted_poster)
		{
			ColorCode.ApplyColor_String(ref text, ColorType.LessResource);
		}
		else
		{
			ColorCode.ApplyColor_String(ref text, ColorType.JackBlack);
		}
		window.SetButtonText(title, text);
		return result;
	}

	public static void SetButtonText_DecoPoint(DataContainerWindowBase window, int price)
	{
		string icon_tag = IconTagDef.Get_24(ItemDef.DECORATION_POINT);
		string resourcesStr = SimFunc.GetResourcesStr(price);
		string text = string.Format("{0} {1}", icon_tag, resourcesStr);
		bool is_short = false;
		// Short only when the deco point balance is below the price; an equal balance counts as
		// enough.
		if (UserDataManager.Param.deco_point < price)
		{
			is_short = true;
		}
		if (is_short)
		{
			ColorCode.ApplyColor_String(ref text, ColorType.LessResource);
		}
		else
		{
			ColorCode.ApplyColor_String(ref text, ColorType.JackBlack);
		}
		window.SetButtonText(Localization.Get("SCOUT_INFO_WINDOW_BUTTON_TITLE_ITEM"), text);
	}

	public static void SetButtonText_GaShop(DataContainerWindowBase window, int price)
	{
		string icon_tag = IconTagDef.Get_24(ItemDef.PERIDOT_POINT);
		string resourcesStr = SimFunc.GetResourcesStr(price);
		string text = string.Format("{0} {1}", icon_tag, resourcesStr);
		bool is_short = false;
		// Same rule as the deco helper, applied to the peridot point balance.
		if (UserDataManager.Param.peridot_point < price)
		{
			is_short = true;
		}
		if (is_short)
		{
			ColorCode.ApplyColor_String(ref text, ColorType.LessResource);
		}
		else
		{
			ColorCode.ApplyColor_String(ref text, ColorType.JackBlack);
		}
		window.SetButtonText(Localization.Get("SCOUT_INFO_WINDOW_BUTTON_TITLE_ITEM"), text);
	}

	public static void SetButtonText_GuildShop(DataContainerWindowBase window, int point_type, int price)
	{
		string icon_tag = IconTagDef.Get_24(point_type);
		string resourcesStr = SimFunc.GetResourcesStr(price);
		string text = string.Format("{0} {1}", icon_tag, resourcesStr);
		bool is_short = false;
		// The item-def point type is converted to a consume type before the balance check.
		if (!ResourceConsumeManager.HasEnough(ResourceConsumeManager.ConvertConsumeTypeFromItemDef(point_type), price))
		{
			is_short = true;
		}
		if (is_short)
		{
			ColorCode.ApplyColor_String(ref text, ColorType.LessResource);
		}
		else
		{
			ColorCode.ApplyColor_String(ref text, ColorType.JackBlack);
		}
		window.SetButtonText(Localization.Get("SCOUT_INFO_WINDOW_BUTTON_TITLE_ITEM"), text);
	}

	public static void SetButtonText_Dockyard(DataContainerWindowBase window, ConsumeType type, int price)
	{
		string icon_tag = IconTagDef.Get_24(type);
		string resourcesStr = SimFunc.GetResourcesStr(price);
		string text = string.Format("{0} {1}", icon_tag, resourcesStr);
		bool is_short = false;
		// Uses the same resource check as the scout helper, but does not re-enable the button
		// first.
		if (!DataContainerWindowBase.HasEnoghScoutResourceType(type, price))
		{
			is_short = true;
		}
		if (is_short)
		{
			ColorCode.ApplyColor_String(ref text, ColorType.LessResource);
		}
		else
		{
			ColorCode.ApplyColor_String(ref text, ColorType.JackBlack);
		}
		window.SetButtonText(Localization.Get("SCOUT_INFO_WINDOW_BUTTON_TITLE_ITEM"), text);
	}

	public void SetButtonText_HeroSet(bool can_set)
	{
		SetButtonTextOneLine(Localization.Get("SHIP_INFO_HERO_SET"));
	}

	private static bool HasEnoghScoutResourceType(ConsumeType type, int price)
	{
		// Each listed type compares its own balance with the price, with CP using cp_total. For
		// example, gold 500 against a price of 600 gives false. Unlisted types return false.
		switch (type)
		{
		case ConsumeType.Food:
			return UserDataManager.Param.food >= price;
		case ConsumeType.Gold:
			return UserDataManager.Param.gold >= price;
		case ConsumeType.CP:
			return UserDataManager.Cp.cp_total >= price;
		case ConsumeType.DecoPoint:
			return UserDataManager.Param.deco_point >= price;
		case ConsumeType.GachaPoint:
			return UserDataManager.Param.free_gacha_point >= price;
		case ConsumeType.PeridotPoint:
			return UserDataManager.Param.peridot_point >= price;
		case ConsumeType.TravelPoint:
			return UserDataManager.Param.travel_point >= price;
		case ConsumeType.DockyardPoint:
			return UserDataManager.Param.dockyard_point >= price;
		default:
			return false;
		}
	}
}

/*
 * Dialog for managing the user's defense decks at one location. Open creates the window and
 * requests the location from the server, and only a successful response stores the guild members'
 * decks, the deck limits and the colour bonus before calling SetUp. SetUp wires the buttons,
 * writes the bonus into the shared map start data, fills the user's deck cells, adds one row per
 * member deck and recounts the limits. Clearing decks and editing a cell both end in
 * RefreshDeckCost, and closing runs the optional close callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GvGDefenseSettingWindow : WindowContentBase
{
	[SerializeField]
	protected UIGrid m_member_deck_grid;

	[SerializeField]
	protected UIScrollBar m_member_deck_scroll;

	[SerializeField]
	protected UIScrollView m_member_deck_scroll_view;

	[SerializeField]
	protected UIEventListener m_deck_clear_button;

	[SerializeField]
	protected UILabel m_deck_cost;

	[SerializeField]
	protected UIEventListener m_log_button;

	[SerializeField]
	protected UIEventListener m_ranking_button;

	[SerializeField]
	protected GvGDefenseSettingCell[] m_deck_cell;

	[SerializeField]
	protected GameObject m_member_deck_prefab;

	private ConnectBase m_connector = new ConnectBase();

	private SvGvGMenberDefenseData[] m_member_decks;

	private int m_location_id = -1;

	/// <summary>
	/// These defaults stand until the location response replaces them.
	/// </summary>
	private int m_location_deck_limit = 10;

	private int m_my_deck_limit = 2;

	private int m_bonus_color;

	private float m_bonus_value = 1f;

	private GvGLogWindow m_log_window;

	public event Action eventWindowResponse;

	public static GvGDefenseSettingWindow Open(int location_id, Action closed = null)
	{
		GvGDefenseSettingWindow window = WindowBase.Create<GvGDefenseSettingWindow>("Assets/Resources/Prefabs/Interfaces/GvG/gvg_defense_setting_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		window.SetTitle(Localization.Get("GVG_DEFENSE_TITLE"));
		window.m_location_id = location_id;
		window.GetDefenseSetting(location_id);
		if (closed != null)
		{
			window.eventWindowResponse = closed;
		}
		window.Open();
		return window;
	}

	public void SetUp()
	{
		this.m_deck_clear_button.onClick = new UIEventListener.VoidDelegate(this.OnClickDeckClearButton);
		this.m_log_button.onClick = new UIEventListener.VoidDelegate(this.OnClickLogButton);
		this.m_ranking_button.onClick = new UIEventListener.VoidDelegate(this.OnClickRankingButton);
		GameWork.s_map_start_data.m_bonus_color_type = this.m_bonus_color;
		// Every colour type gets a multiplier: the one matching a non-zero bonus colour gets
		// m_bonus_value, and the rest get 1. Example: bonus colour 2 with value 1.5 sets entry 2
		// to 1.5 and all others to 1, while bonus colour 0 leaves every entry at 1.
		ColorTypeDef[] color_types = (ColorTypeDef[])Enum.GetValues(typeof(ColorTypeDef));
		for (int i = 0; i < color_types.Length; i++)
		{
			ColorTypeDef color_type = color_types[i];
			if (this.m_bonus_color == (int)color_type && this.m_bonus_color != 0)
			{
				GameWork.s_map_start_data.m_color_bonus[(int)color_type] = this.m_bonus_value;
			}
			else
			{
				GameWork.s_map_start_data.m_color_bonus[(int)color_type] = 1f;
			}
		}
		for (int j = 0; j < this.m_deck_cell.Length; j++)
		{
			// Deck indices are 1-based, matching the keys the cells look up in GvGDeckList.
			this.m_deck_cell[j].SetDefenseDeck(this.m_location_id, j + 1, this);
		}
		// Member rows are built only when decks came back and the prefab reference is set. Each
		// row instantiates the member cell prefab into the grid, and the grid and scroll view are
		// reset after all rows are added.
		if (this.m_member_decks != null && this.m_member_decks.Length > 0 && this.m_member_deck_prefab != null)
		{
			for (int k = 0; k < this.m_member_decks.Length; k++)
			{
				SvGvGMenberDefenseData member_deck = this.m_member_decks[k];
				GameObject original = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/GvG/member_deck_cell.prefab") as GameObject;
				GameObject cell_object = SceneManager.Instantiate(original) as GameObject;
				this.m_member_deck_grid.AddChild(cell_object.transform);
				GvGDefenseMemberCell member_cell = cell_object.GetComponent<GvGDefenseMemberCell>();
				member_cell.SetUp(member_deck.deck, member_deck.member_name, this);
				cell_object.transform.localScale = Vector3.one;
			}
			this.m_member_deck_grid.repositionNow = true;
			this.m_member_deck_scroll_view.ResetPosition();
		}
		// The clear button stays visible only while the phase id is 1.
		if (GvGMain.GvgData.PhaseId != 1)
		{
			this.m_deck_clear_button.gameObject.SetActive(false);
		}
		this.RefreshDeckCost();
	}

	public override void Open()
	{
		base.Open();
	}

	public override void Close()
	{
		// The close callback runs before the hosting window closes.
		if (this.eventWindowResponse != null)
		{
			this.eventWindowResponse();
		}
		this.m_window.Close();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		// Any log window opened from here is closed too, and then this window is destroyed.
		if (this.m_log_window != null)
		{
			this.m_log_window.Close();
		}
		this.DestroyWindow();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();
		this.eventWindowResponse = null;
	}

	/// <summary>
	/// The label shows the number of decks across every location against the per-user limit. Only
	/// cells without a deck are changed: once the total reaches m_my_deck_limit they are disabled
	/// with the deck-limit message, otherwise they are disabled with the location-limit message
	/// when this location's count reaches m_location_deck_limit. Cells below both limits keep the
	/// editability SetDefenseDeck gave them. Example: with a limit of 2, one deck here and one
	/// elsewhere disable every empty cell.
	/// </summary>
	public void RefreshDeckCost()
	{
		this.m_deck_cost.text = string.Format(Localization.Get("GVG_DEFENSE_DECK_COUNT"), this.GetDefenseDeckCount(), this.m_my_deck_limit);
		int defenseDeckCount = this.GetDefenseDeckCount();
		for (int i = 0; i < this.m_deck_cell.Length; i++)
		{
			if (!this.m_deck_cell[i].IsDeckSet)
			{
				if (this.m_my_deck_limit <= defenseDeckCount)
				{
					this.m_deck_cell[i].SetDeckEditable(false, Localization.Get("GVG_DEFENSE_DECK_LIMIT"));
				}
				else if (this.GetLocationMyDeckCount() >= this.m_location_deck_limit)
				{
					this.m_deck_cell[i].SetDeckEditable(false, Localization.Get("GVG_DEFENSE_LOCATION_LIMIT"));
				}
			}
		}
	}

	/// <summary>
	/// Sums the decks over all locations; a null or empty list counts as 0.
	/// </summary>
	private int GetDefenseDeckCount()
	{
		int deck_count = 0;
		if (UserDataManager.GvGDeckList == null || UserDataManager.GvGDeckList.Count == 0)
		{
			return deck_count;
		}
		foreach (KeyValuePair<int, Dictionary<int, SvGvGDefenseDeckData>> location_decks in UserDataManager.GvGDeckList)
		{
			deck_count += location_decks.Value.Count;
		}
		return deck_count;
	}

	private int GetLocationMyDeckCount()
	{
		int result = 0;
		if (UserDataManager.GvGDeckList == null || UserDataManager.GvGDeckList.Count == 0 || !UserDataManager.GvGDeckList.ContainsKey(this.m_location_id))
		{
			return result;
		}
		result = UserDataManager.GvGDeckList[this.m_location_id].Count;
		return result;
	}

	/// <summary>
	/// On failure nothing is stored and SetUp never runs, so the window stays unfilled.
	/// </summary>
	private void GetDefenseSetting(int location_id)
	{
		this.m_connector.Request(GameGvgLocationRequest.Create(location_id), delegate(bool success, ServerWebResponse r)
		{
			if (success)
			{
				GameGvgLocationResponse response = r as GameGvgLocationResponse;
				this.m_member_decks = response.location_decks;
				this.m_location_id = location_id;
				this.m_my_deck_limit = response.defense_deck_limit;
				this.m_location_deck_limit = response.location_deck_limit;
				this.m_bonus_color = response.bonus_color;
				this.m_bonus_value = response.bonus_value;
				this.SetUp();
			}
		}, true, true, null, null);
	}

	private void ClearDeckButton(WindowResponse.Reply rep)
	{
		if (rep != WindowResponse.Reply.Ok)
		{
			return;
		}
		// This is reached only after the confirmation dialog returns Ok.
		this.m_connector.Request(GameGvgClearDeckRequest.Create(this.m_location_id), delegate(bool success, ServerWebResponse r)
		{
			if (success)
			{
				// Local decks are cleared before the cells refresh so the cells read the emptied
				// list. The limits are updated before the recount, which runs last so its
				// disabling survives the cells' reset.
				UserDataManager.ClearUserGvgDeck(this.m_location_id);
				GameGvgClearDeckResponse response = (GameGvgClearDeckResponse)r;
				if (SingletonBase<GvGMap>.Instance != null)
				{
					// The map location is updated only when a GvGMap instance exists.
					SingletonBase<GvGMap>.Instance.UpdateLocation(this.m_location_id, response.update_defenders);
				}
				for (int i = 0; i < this.m_deck_cell.Length; i++)
				{
					this.m_deck_cell[i].RefreshDefenseDeck();
				}
				this.m_my_deck_limit = response.defense_deck_limit;
				this.m_location_deck_limit = response.location_deck_limit;
				this.RefreshDeckCost();
			}
		}, true, true, null, null);
	}

	private void OnClickDeckClearButton(GameObject go)
	{
		DialogMessage.Open(DIALOG_KIND.GVG_DECK_CLEAR, null, new Action<WindowResponse.Reply>(this.ClearDeckButton));
	}

	private void OnClickLogButton(GameObject go)
	{
		// The log window is kept so OnClosed can close it along with this window, and the log is
		// limited to this location.
		this.m_log_window = GvGLogWindow.CreateAndOpenFullwindow();
		this.m_log_window.SetupBattleActionLog(this.m_location_id, true, -1);
	}

	private void OnClickRankingButton(GameObject go)
	{
		RankingWindow.OpenGuildRanking(GuildRankingCountTypeDef.GUILD_GVG_POINT, 0);
	}
}

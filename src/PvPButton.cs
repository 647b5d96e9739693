/*
 * Drives a PvP button and its cost labels from UserDataManager.Param each frame. When the GA or
 * conquest maximum is above zero, the shared PvP label and the matching GA and conquest labels are
 * shown; otherwise only the single PvP label is shown. The PvP and GA labels are rewritten only
 * when their cached previous values differ. A click continues an open sortie flow or opens the PvP
 * select window.
 */
using UnityEngine;

public class PvPButton : MonoBehaviour
{
	private const string COST_FORMAT = "{0}/{1}";
	/// <summary>
	/// Used when the cost exceeds the maximum: the current value is wrapped in NGUI color tags, and
	/// the maximum stays plain.
	/// </summary>
	private const string OVERFLOW_FORMAT = "[00ffff]{0}[-]/{1}";

	public UIEventListener m_pvp_button = null;
	public UILabel m_pvp_cost_single = null;
	public UILabel m_pvp_cost = null;
	public UILabel m_ga_cost = null;
	[SerializeField] private UILabel m_conquest_cost = null;

	private bool m_prev_ga_enable = false;
	private bool m_prev_conquest_enable = false;
	private int m_prev_pvp_cost = 0;
	private int m_prev_pvp_cost_max = 0;
	private int m_prev_ga_cost = 0;
	private int m_prev_ga_cost_max = 0;
	
	private void Start()
	{
		m_pvp_button.onClick = OnClickPvPButton;

		// Every label is optional, and each null check lets a prefab leave any of them out.
		if ( m_pvp_cost_single ) { m_pvp_cost_single.text = string.Empty; }
		if ( m_pvp_cost ) { m_pvp_cost.text = string.Empty; }
		if ( m_ga_cost ) { m_ga_cost.text = string.Empty; }

		m_prev_ga_enable = UserDataManager.Param.ga_cost_max > 0;
		m_prev_conquest_enable = UserDataManager.Param.conquest_cost_max > 0;

		SwitchCostLabel(m_prev_ga_enable, m_prev_conquest_enable);
	}
	
	private void Update()
	{
		bool ga_enable = UserDataManager.Param.ga_cost_max > 0;
		bool conquest_enable = UserDataManager.Param.conquest_cost_max > 0;
		if( m_prev_ga_enable != ga_enable || m_prev_conquest_enable != conquest_enable )
		{
			m_prev_ga_enable = ga_enable;
			m_prev_conquest_enable = conquest_enable;
			SwitchCostLabel( m_prev_ga_enable, m_prev_conquest_enable );
			// No real maximum equals int.MinValue, so the next UpdateCost_PvP or
			// UpdateCost_PvPSingle call always redraws the label that has just become visible.
			m_prev_pvp_cost_max = int.MinValue;
		}

		// For example, with ga_cost_max 5 and conquest_cost_max 0, the shared PvP and GA labels
		// are updated, and the single and conquest labels are hidden.
		if( ga_enable || conquest_enable )
		{
			this.UpdateCost_PvP();
			if( ga_enable ) { this.UpdateCost_GA(); }
			if( conquest_enable ) { this.UpdateCost_Conquest(); }
		}
		else
		{
			this.UpdateCost_PvPSingle();
		}
	}

	private void SwitchCostLabel( bool ga_enable, bool conquest_enable )
	{
		if ( m_pvp_cost_single ) { m_pvp_cost_single.gameObject.SetActive( ! ( ga_enable || conquest_enable ) ); }
		if ( m_pvp_cost ) { m_pvp_cost.gameObject.SetActive( ga_enable || conquest_enable ); }
		if ( m_ga_cost ) { m_ga_cost.gameObject.SetActive( ga_enable ); }
		if ( m_conquest_cost ) { m_conquest_cost.gameObject.SetActive( conquest_enable ); }
	}

	private void UpdateCost_PvPSingle()
	{
		if ( m_pvp_cost_single )
		{
			// The text is redrawn only when cost or maximum changes. The single and shared labels
			// share these cached values, which are reset on a switch so the newly shown label is
			// redrawn.
			if ( m_prev_pvp_cost != UserDataManager.Param.pvp_cost ||
					m_prev_pvp_cost_max != UserDataManager.Param.pvp_cost_max )
			{
				string format = COST_FORMAT;
				// With a cost of 12 and a maximum of 10 the overflow format is used. With 10 and
				// 10 the result is a plain "10/10".
				if ( UserDataManager.Param.pvp_cost > UserDataManager.Param.pvp_cost_max ) { format = OVERFLOW_FORMAT; }

				m_pvp_cost_single.text = string.Format( format, UserDataManager.Param.pvp_cost,
														UserDataManager.Param.pvp_cost_max );
				m_prev_pvp_cost = UserDataManager.Param.pvp_cost;
				m_prev_pvp_cost_max = UserDataManager.Param.pvp_cost_max;
			}
		}
	}

	private void UpdateCost_PvP()
	{
		if ( m_pvp_cost )
		{
			if ( m_prev_pvp_cost != UserDataManager.Param.pvp_cost ||
					m_prev_pvp_cost_max != UserDataManager.Param.pvp_cost_max )
			{
				string format = COST_FORMAT;
				if ( UserDataManager.Param.pvp_cost > UserDataManager.Param.pvp_cost_max ) { format = OVERFLOW_FORMAT; }

				m_pvp_cost.text = string.Format( format, UserDataManager.Param.pvp_cost,
												UserDataManager.Param.pvp_cost_max );
				m_prev_pvp_cost = UserDataManager.Param.pvp_cost;
				m_prev_pvp_cost_max = UserDataManager.Param.pvp_cost_max;
			}
		}
	}

	private void UpdateCost_GA()
	{
		if ( m_ga_cost )
		{
			if ( m_prev_ga_cost != UserDataManager.Param.ga_cost ||
				m_prev_ga_cost_max != UserDataManager.Param.ga_cost_max )
			{
				string format = COST_FORMAT;
				// Works the same way as the PvP labels, but with its own cache fields, which mode
				// switches do not reset.
				if ( UserDataManager.Param.ga_cost > UserDataManager.Param.ga_cost_max ) { format = OVERFLOW_FORMAT; }

				m_ga_cost.text = string.Format( format, UserDataManager.Param.ga_cost,
												UserDataManager.Param.ga_cost_max );
				m_prev_ga_cost = UserDataManager.Param.ga_cost;
				m_prev_ga_cost_max = UserDataManager.Param.ga_cost_max;
			}
		}
	}

	private void UpdateCost_Conquest()
	{
		int cost   = UserDataManager.Param.conquest_cost;
		int cost_m = UserDataManager.Param.conquest_cost_max;

		if( m_conquest_cost != null)
		{
			// The conquest label is rewritten every frame, with no cache and always with the plain
			// format.
			m_conquest_cost.text = string.Format(COST_FORMAT, cost, cost_m);
		}
	}

	private void OnClickPvPButton( GameObject obj )
	{
		// While the sortie window is open, a click closes it and requests a PvP opponent.
		// Otherwise it opens the PvP battle select window with no replay log.
		if( SortieSelectWindow.Instance != null )
		{
			SortieSelectWindow.CloseWindow();
			BtlStart.GetPvPOpponent(false);
		}
		else
		{
			PvPBattleSelectWindow window = PvPBattleSelectWindow.Open( null, League.Event.REPLAY_LOG.None );
		}
	}
}

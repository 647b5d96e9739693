/*
 * Base Unity component for add-ons to a SortieSelectWindow, shown or hidden with its GameObject.
 * Init stores the window and the situation, Activate rebinds the window and shows the object, and
 * Deactivate hides it.
 */
using UnityEngine;


public class SortieSelectAddOnBase : MonoBehaviour
{
	public enum TRIGGER
	{
		START = 0,
		BUTTON
	}

	public enum SITUATION
	{
		QUEST = 0,
		EXPEDITION,
		PVP,
		PVP_REVENGE,
		PVP_DEFENCE,
		GA,
		GA_REVENGE,
		GA_DEFENCE,
		GUILD_CHAIN,
		GVG,
		GVG_DEFENCE,
		PVP_SIMULATION,
		GA_SIMULATION,
		CONQUEST,
		CONQUEST_DEFENCE,
	}

	/// <summary>
	/// Returns START unless a derived add-on overrides it.
	/// </summary>
	public virtual SortieSelectAddOnBase.TRIGGER trigger
	{
		get { return SortieSelectAddOnBase.TRIGGER.START; }
	}


	public virtual bool Init(SortieSelectWindow sortie_select, SortieSelectAddOnBase.SITUATION situation)
	{
		m_sortie_select = sortie_select;
		m_situation		= situation;
		return true;
	}

	/// <summary>
	/// Replaces only the window reference, so the situation stored by Init stays in effect.
	/// </summary>
	public virtual void Activate(SortieSelectWindow sortie_select)
	{
		m_sortie_select = sortie_select;
		gameObject.SetActive(true);
	}

	public virtual void Deactivate()
	{
		gameObject.SetActive(false);
	}


	protected SortieSelectWindow			m_sortie_select;
	protected SortieSelectAddOnBase.SITUATION	m_situation;
};

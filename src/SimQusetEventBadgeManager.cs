/*
 * A singleton that once a second refreshes every registered badge. The badges are shown when a
 * tower event is running or PVP is open or notified, and hidden otherwise. Their labels take the
 * matching info text. Badges are keyed by their root GameObject.
 */
using System.Collections.Generic;
using UnityEngine;


public class SimQusetEventBadgeManager : SingletonBase<SimQusetEventBadgeManager>
{
	[SerializeField]
	private Dictionary<GameObject, SimQusetEventBadge> m_badge_dic = new Dictionary<GameObject, SimQusetEventBadge>();

	// Use this for initialization
	void Start ()
	{
		// Runs ViewUpdate at once and then every second until OnSingletonDestroy cancels it.
		InvokeRepeating("ViewUpdate", 0, 1f);
	}

	protected override void OnSingletonDestroy()
	{
		// Cancelling before the clear stops a pending tick from walking badges that belong to a
		// destroyed singleton.
		CancelInvoke("ViewUpdate");
		this.m_badge_dic.Clear();
	}

	void ViewUpdate()
	{
		var active = false;
		var text = string.Empty;

		var tower_list = EventUtil.GetCurrentEventData_ByEvenType(GameDef.EVENT_TYPE_TOWER);

		if(tower_list != null && tower_list.Count > 0)
		{
			text = Localization.Get("TOWER_SPECIAL_TOP_TEXT");

			active = true;
		}

        // When both apply, the PVP info string overwrites the tower text.
        if (RegulationBattleUtil.IsOpenedOrNotifed((int)RegulationBattleTypeDef.PVP))
        {
            text = RegulationBattleUtil.GetInfoString((int)RegulationBattleTypeDef.PVP);

            active = true;
        }

		foreach(var badge in m_badge_dic.Values)
		{
			if(badge == null || badge.m_root == null){continue;}

			// An empty text leaves each label as it was, so only visibility changes.
			if(string.IsNullOrEmpty(text) == false)
			{
				badge.m_label.text = text;
			}
			// SetActive is called only when the state differs, which avoids redundant activation
			// each tick.
			if(badge.m_root.activeSelf != active)
			{
				badge.m_root.SetActive(active);
			}
		}
	}

	/// <summary>
	/// The first badge registered for a root is kept, and later ones with the same root are
	/// ignored. A null m_root makes the Dictionary lookup throw.
	/// </summary>
	public void SetSimQusetEventBadge(SimQusetEventBadge badge)
	{
		if(!m_badge_dic.ContainsKey(badge.m_root))
		{
			m_badge_dic.Add(badge.m_root, badge);
		}
	}
}

public class SimQusetEventBadge
{
	public SimQusetEventBadge(GameObject root, UILabel label)
	{
		this.m_root = root;
		this.m_label = label;
	}

	public GameObject m_root { get; private set; }
	public UILabel m_label { get; private set; }
}

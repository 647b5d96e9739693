/*
 * A panel that lists info cells for one crew and drives its reinforce (level-up) flow. Setup
 * rebuilds only when asked for a crew other than the one shown while open. It then stores the
 * callbacks, sets the title, rebuilds the cells and opens. Open and Close play the same animation
 * forward or reversed and report the new open state to the window callback. A reinforce click on a
 * cell opens a confirm dialog. On Ok, food is spent along with an upgrade request. On success, the
 * cached crew level is raised by one, the cells are rebuilt and the reinforce callback runs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CrewInfoWindow : MonoBehaviour 
	{
    public bool IsOpen
    {
        get { return m_is_opened; }
    }

    public long UserCrewID
    {
        // Returns -1 when the panel is closed or has no crew. For example, while crew 42 is shown
        // and open, Setup(42) does nothing; after Close, Setup(42) rebuilds.
        get { return (m_is_opened && m_crew_work != null) ? m_crew_work.UserCrewId : -1; }
    }

    /// <summary>
    /// Returns the button of the first cell, in list order, that has one assigned.
    /// </summary>
    public GameObject ReinforceButton
    {
        get
        {
            if (m_cell_list == null) { return null; }
            foreach (CrewInfoCell cell in m_cell_list)
            {
                if (cell.ReinforceButton != null)
                {
                    return cell.ReinforceButton;
                }
            }
            return null;
        }
    }

    [SerializeField] private UILabel m_title;
	[SerializeField] private UIGrid	m_bonus_grid;
    [SerializeField] private UIScrollView m_scroll;

	private bool m_is_opened;
    private CrewWork m_crew_work;
    public List<CrewInfoCell> m_cell_list;

    private Action<bool> OnWindowChangeDelegate;
    private Action ReinforceDelegate;

    public DialogBase m_dialog;

    public void Setup(long user_crew_id, long user_hero_id = 0, 
        Action<bool> onWindow = null, Action reinforce = null)
    {
        // The callbacks are replaced only by non-null arguments, so earlier callbacks otherwise
        // remain.
        if (UserCrewID != user_crew_id)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            if (onWindow != null)
            {
                OnWindowChangeDelegate = onWindow;
            }
            if (reinforce != null)
            {
                ReinforceDelegate = reinforce;
            }

            // An id of 0 or less clears the crew, and SetInfoCell then adds cells only if
            // UserDataManager.Crews holds that id.
            if (user_crew_id > 0)
            {
                m_crew_work = new CrewWork(user_crew_id);
            }
            else
            {
                m_crew_work = null;
            }
            SetTitle(user_hero_id);
            SetInfoCell(user_crew_id);
            Open();
        }
    }

	private void SetTitle(long user_hero_id = 0)
	{
        if (user_hero_id > 0)
        {
            string heroes_crew = Localization.Get("CREW_SET_HEROES_CREW");
            m_title.text = string.Format(heroes_crew, HeroUtil.GetName(user_hero_id));
        }
        else
        {
            m_title.text = Localization.Get("CREW_SET_HAVE_CREW");
        }
	}

	/// <summary>
	/// Cells are created in the enum order Crew, Special, Bonus, and null results are skipped.
	/// Every cell receives the same delegate leading to OnReinforce. Scale is reset to one after
	/// each cell is added to the grid, and the scroll view is reset once all cells are in.
	/// </summary>
	private void SetInfoCell(long user_crew_id)
	{
		CrearGrid();
        m_cell_list = new List<CrewInfoCell>();
        Action reinforce = delegate
        {
            OnReinforce();
        };

        if (UserDataManager.Crews.ContainsKey(user_crew_id))
        {
            SvUserCrewData crew_data = UserDataManager.Crews[user_crew_id];
            for (int i = 0; i < (int)CrewInfoCell.CrewInfoCellType.MAX; ++i)
			{
                CrewInfoCell element = CrewInfoCell.Create(crew_data, (CrewInfoCell.CrewInfoCellType)i, reinforce);
				if (element != null)
				{
					m_bonus_grid.AddChild(element.transform);
					element.transform.localScale = Vector3.one;
					m_cell_list.Add(element);
				}
			}
        }
		m_scroll.ResetPosition();
	}

	/// <summary>
	/// Each child is removed from the grid and detached before Destroy, which in Unity takes effect
	/// later in the frame. The grid and transform hierarchy stop seeing it at once.
	/// </summary>
	public void CrearGrid()
	{
		foreach (Transform child in m_bonus_grid.GetChildList()) 
		{
			m_bonus_grid.RemoveChild(child);

			child.parent = null;
			Destroy(child.gameObject);
		}
	}

	public void Open()
	{
		PlayAnim(true);
	}

	public void Close()
	{
		PlayAnim(false);
	}

	/// <summary>
	/// m_is_opened changes before the animation starts, so IsOpen and UserCrewID update
	/// immediately. Closing starts the default clip at its end with speed -1, so the same clip
	/// plays backward.
	/// </summary>
	public void PlayAnim(bool forward)
	{
        m_is_opened = forward;
        if (OnWindowChangeDelegate != null)
        {
            OnWindowChangeDelegate(m_is_opened);
        }

        string anim_name = GetComponent<Animation>().clip.name;
        if (forward)
        {
            GetComponent<Animation>()[anim_name].time = 0;
            GetComponent<Animation>()[anim_name].speed = 1.0f;
        }
        else
        {
            GetComponent<Animation>()[anim_name].time = GetComponent<Animation>()[anim_name].length;
            GetComponent<Animation>()[anim_name].speed = -1.0f;
        }
        GetComponent<Animation>().Play(anim_name);
		StartCoroutine(Charm());
	}

	/// <summary>
	/// Waits until the Animation stops playing, then deactivates and reactivates each grid child.
	/// </summary>
	private IEnumerator Charm()
	{
		while (GetComponent<Animation>().isPlaying) 
		{	
			yield return null;
		}

		foreach (Transform child in m_bonus_grid.GetChildList())
		{
			child.gameObject.SetActive(false);
			child.gameObject.SetActive(true);
		}
	}

    /// <summary>
    /// Only an Ok reply leads to Reinforce. Without a crew, the dialog text is formatted with an
    /// empty name.
    /// </summary>
    public void OnReinforce()
	{
        Action<WindowResponse.Reply> OnClose = delegate(WindowResponse.Reply rep)
        {
            if (rep == WindowResponse.Reply.Ok)
            {
                Reinforce();
            }
        };
        string text = Localization.Get("CREW_SET_REINFORCE_TEXT");
        string crew_name = string.Empty;
        if (m_crew_work != null)
        {
            crew_name = m_crew_work.Name;
        }
        var data = new UIDialogData(Localization.Get("CREW_SET_REINFORCE_CONFIRM"),
            string.Format(text, crew_name),
            DialogBase.Type.Confirm,
            Localization.Get("DIALOG_BUTTON_YES"),
            Localization.Get("DIALOG_BUTTON_NO"));

        m_dialog = DialogMessage.Open(data, null, OnClose);
    }

    /// <summary>
    /// The button that leads here is enabled only when next-level data exists (see
    /// CrewInfoCell.SetButton), and the food cost is that level's req_food_lv. The level-up
    /// discount campaign id is sent with the upgrade request.
    /// </summary>
    public void Reinforce()
    {
        if (m_crew_work != null)
        {
            int campaign_id = CampaignUtil.GetCampaignID(CampaignTypeDef.CREW_LEVELUP_DISCOUNT_RATE);
            SvCrewLevelData level_data = BaseDataManager.GetCrewLevelData(m_crew_work.GrowthType, m_crew_work.Level + 1);
            ResourceConsumeManager.Consume(ConsumeType.Food, level_data.req_food_lv, delegate(bool obj)
            {
                if (obj)
                {
                    string complete = Localization.Get("CREW_SET_REINFORCE_COMPLETE");
                    SingletonBase<UIInstantMessage>.Instance.Add(string.Format(complete, m_crew_work.Name));
                    UpdateCrewData();
                }
            }, false,
            GameUpgradeUserCrewRequest.Create(m_crew_work.UserCrewId, campaign_id));
        }
    }

    /// <summary>
    /// The cached level is raised by one locally rather than reloaded. For example, level 4 becomes
    /// 5, so the rebuilt cells look up costs for level 6 or show the max-level state.
    /// </summary>
    private void UpdateCrewData()
    {
        SvUserCrewData crew_data = UserDataManager.Crews[m_crew_work.UserCrewId];
        crew_data.level++;
        m_crew_work = new CrewWork(crew_data);
        SetInfoCell(m_crew_work.UserCrewId);
        if (ReinforceDelegate != null)
        {
            ReinforceDelegate();
        }
    }
}

/*
 * Fills the hero panel for the window's current ship: stats, attachments, crew slot, name and a
 * clickable icon, or a not-set state when no hero is aboard. Clicking the icon opens a tab menu of
 * heroes; choosing one swaps the hero into the ship in local data, sends the change to the server
 * and refreshes the whole window through its Setup. The crew slot and icon buttons are disabled
 * while the menu is open and re-enabled by its close callback.
 */
using UnityEngine;
using System;


public class ShipInfoWindowHeroPart : ShipInfoWindowPartBase 
{
	[SerializeField]
	private HeroParameter m_hero_param;

	[SerializeField]
	private HeroInfoAttachmentPart m_attachment;

    [SerializeField]
    private UILabel m_hero_name;

    [SerializeField]
    private Transform m_hero_icon_root;

    [SerializeField]
    private UISprite m_hero_icon_bg;




    private SvUserHeroData m_user_hero_data;

    private HeroIcon m_hero_icon;

	/// <summary>
	/// Created on the first icon click and reused afterwards; destroyed when the window closes.
	/// </summary>
	private SelectTabMenu m_select_tab_menu;

	ConnectBase m_Connector = new ConnectBase();

	public void OnClosed()
	{
		DestroyTabMenu();
	}


	void DestroyTabMenu()
	{
		if(m_select_tab_menu != null)
		{
			UIManager.DestroyUIObject(m_select_tab_menu.gameObject);
		}
	}


	/// <summary>
	/// An id missing from the hero table, such as the -1 the window passes for an empty ship,
	/// leaves m_user_hero_data null and shows the not-set state. Any open tab menu is closed at the
	/// end.
	/// </summary>
	public override void SetData(long id,bool is_button)
	{
        m_attachment.SkillList.ScrollView.ResetPosition();

        if (UserDataManager.Heroes.ContainsKey(id))
        {
            m_user_hero_data = UserDataManager.Heroes[id];
        }
        else
        {
            m_user_hero_data = null;
        }

		m_hero_param.Setup(m_user_hero_data);

		m_attachment.Setup(m_user_hero_data, ResetData,DestroyTabMenu);
		m_attachment.CrewSlot.SetButtonEnable(is_button);

        SetHeroName();

        SetHeroIcon(is_button);

		CloseSelectTabMenu();
	}

	/// <summary>
	/// Refresh callback given to the attachment part: the crew slot is rebuilt only when the
	/// soldier's crew count differs from the icons shown, while crew skills and stats are refreshed
	/// every time.
	/// </summary>
	void ResetData(long id)
	{
		if(UserDataManager.Soldiers[id].crew_list.Length != m_attachment.CrewSlot.GetCrewIcons().Count)
		{
			m_attachment.SetCrewSlot(m_user_hero_data);
		}
		m_attachment.SetCrewSkill(m_user_hero_data.user_hero_id);
		m_hero_param.Setup(m_user_hero_data);
	}


    private void SetHeroName()
    {
        string hero_name = String.Empty;
        if (m_user_hero_data != null)
        {
            hero_name = HeroUtil.GetName(m_user_hero_data.hero_id);
        }
        else
        {
            hero_name = Localization.Get("SHIP_INFO_NOT_SET");
        }
        m_hero_name.text = hero_name;
    }




    private void SetHeroIcon(bool btn_active = true)
    {
        // The icon is created once and reused across ships; only its hero data and click handler
        // are set on each call.
        if (m_hero_icon == null)
        {
            m_hero_icon = HeroIcon.Create();
            m_hero_icon.transform.parent = m_hero_icon_root;
            m_hero_icon.transform.localScale = Vector3.one;
            m_hero_icon.transform.localPosition = Vector3.zero;
            m_hero_icon.SetDepth(m_hero_icon_bg);
            m_hero_icon.RentalVisible = true;
        }

        // Without a hero, the awakening, drop and experience effect values fall back to false and
        // zero.
        bool is_awoken = m_user_hero_data != null ? HeroUtil.IsAwoken(m_user_hero_data.hero_id) : false;

        int drop_medal = m_user_hero_data != null ? HeroUtil.GetEventEffectValue_ItemDrop(m_user_hero_data.hero_id) : 0;

        float tower_speed_level = m_user_hero_data != null ? HeroUtil.GetEventEffectValue_Exp(m_user_hero_data.hero_id) : 0.0f;

        

        m_hero_icon.SetHero(
            m_user_hero_data,
            is_awoken,
            drop_medal,
            tower_speed_level,
            0,
            btn_active);

        m_hero_icon.eventClicked = (IconBase obj) =>
        {
            SeManager.PlaySelect();
            OpenTabMenu();
        };


    }

	private void OpenTabMenu()
	{
		if(m_select_tab_menu == null)
		{
			m_select_tab_menu = SelectTabMenu.CreateTabMenu(m_window.gameObject,PANEL_TYPE.UI_DIALOG);
		}

		Action<SelectTabItemPart> decided = (SelectTabItemPart item) =>
		{
            SetHero(item.m_tab_item_data.personal_id);
		};


        Action<SelectTabItemPart> onLongTap = (SelectTabItemPart item) =>
            {
                ChatHeroWindow.CreateAndOpen(item.m_tab_item_data.personal_id, true);
            };

		Action<GameObject> closed = (GameObject obj) =>
		{
			m_attachment.CrewSlot.SetButtonEnable(true);
            m_hero_icon.SetButtonStyle(true);
		
		};


        m_select_tab_menu.SetOnBoardHeroList(m_window.SelectedShipID, decided, onLongTap, closed);

        m_attachment.CrewSlot.SetButtonEnable(false);

        m_hero_icon.SetButtonStyle(false);
	}

	private void CloseSelectTabMenu()
	{
		if (m_select_tab_menu != null)
		{
			m_select_tab_menu.CloseAndDestroy();
		}
	}

	/// <summary>
	/// Rejects a hero whose personal id is already aboard another ship, or one SimFunc rejects for
	/// this ship. Otherwise local data is updated before the server request and the window
	/// refreshes without waiting for the reply; a successful reply only reloads the sim character
	/// models, and only in the main sim.
	/// </summary>
	public void SetHero(long new_user_hero_id)
	{
        if (IsSameHeroOnboard(new_user_hero_id))
        {
            SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_SAME_HERO"));
            return;
        }

        if (SimFunc.IsPossibleHeroSetShip(new_user_hero_id, m_window.SelectedShipID))
		{
			CloseSelectTabMenu();

            // 0 when the ship had no hero; passed to ReloadHero together with the new id.
            long old_user_hero = ReleaseOldHero();

			SetNewHero(new_user_hero_id);

            m_Connector.Request(GamePutUserHeroRequest.Create(m_window.SelectedShipID, new_user_hero_id), (success, response) =>
            {
                if (success)
                {
                    SvShipAllData shipData = UserDataManager.Ships[m_window.SelectedShipID];
                    if (SimMain.GetSimMain() != null)
                    {
                        SimMain.GetSimMain().GetCharaManager.ReloadHero(old_user_hero,new_user_hero_id);
                    }                    
                }
            });

			m_window.Setup(m_window.SelectedShipID);

			string messsage = Localization.Get("HERO_SETUP");
			SingletonBase<UIInstantMessage>.Instance.Add(messsage, ColorType.InstMessage_Accept);

			HeroUtil.PlayHeroVoice(UserDataManager.Heroes[new_user_hero_id].hero_id,HERO_VOICE_ID.BOARDING);

		}
		else
		{
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("CANT_SET_HERO"));
		}
	}





    /// <summary>
    /// True when a different owned hero with the same personal_id sits on any ship (user_ship_id
    /// not 0); the hero itself is excluded, so choosing it again is not rejected here.
    /// </summary>
    private bool IsSameHeroOnboard(long user_hero_id)
    {
        int personal_id = UserDataManager.Heroes[user_hero_id].personal_id;

        foreach(SvUserHeroData user_hero in UserDataManager.Heroes.Values)
        {
            if (user_hero.user_hero_id != user_hero_id &&
                user_hero.personal_id == personal_id &&
                user_hero.user_ship_id != 0)
            {
                return true;
            }
        }

        return false;
    }


	private long ReleaseOldHero()
	{
		SvUserHeroData old_user_hero = SimFunc.GetShipHeroData(m_window.SelectedShipID);

        if (old_user_hero != null)
		{
			UserDataManager.RemoveHeroFromShip(m_window.SelectedShipID,old_user_hero);
            return old_user_hero.user_hero_id;
		}
        return 0;


	}

	private void SetNewHero(long new_user_hero_id)
	{
        UserDataManager.InsertHeroToShip(m_window.SelectedShipID,UserDataManager.Heroes[new_user_hero_id],null);
	}

	private void PutUserHero(long user_ship_id,long user_hero_id)
	{
		m_Connector.Request(
			GamePutUserHeroRequest.Create(user_ship_id,user_hero_id)
		,null);
	}
}

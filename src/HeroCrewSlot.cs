/*
 * Shows a hero's crew slots as a row of soldier icons in a grid and acts as a clickable button.
 * Awake clones a pool of MAX_CREW_ICON sprites from the first sprite in the grid. Init takes every
 * icon back out of the grid and hides it. SetHero picks icons from the start of the pool and
 * chooses each sprite by whether the slot has a crew, is an empty open slot, or is a slot not yet
 * open. It returns early while the slot count, crew count and maximum match the last call.
 * SetButtonEnable switches the background sprite and collider, and a click invokes
 * eventSlotClicked.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HeroCrewSlot : MonoBehaviour
{
    private const Int32 MAX_CREW_ICON = 10;
    private const string ACTIVE_ICON_SPR_NAME = "icon_soldier";
    private const string INACTIVE_ICON_SPR_NAME = "icon_soldier_none";
    private const string FUTURE_ICON_SPR_NAME = "icon_soldier_frame";
    
    private const string BG_ENABLE_SPR_NAME = "common_button_24";
    private const string BG_UNABLE_SRP_NAME = "common_frame_57";

    public UIGrid m_slot;
    [SerializeField]
    private UILabel m_title;
    [SerializeField]
    private UIEventListener m_listener;
    [SerializeField]
    private UISprite m_bg;
    [SerializeField]
    private BoxCollider m_collider;

    /// <summary>
    /// Only when this is set does a click play the select sound and invoke it.
    /// </summary>
    public Action eventSlotClicked;

    private List<UISprite> m_crew_icons = null;

    private int m_max_count = 0;
    private int m_slot_count = 0;
    private int m_set_count = 0;
    /// <summary>
    /// Applied to each icon's local scale every time SetHero places it.
    /// </summary>
    public float icon_scaling = 0.7f;

    private void Awake()
    {
        if (m_listener != null)
        {
            m_listener.onClick = OnButtonClicked;
        }
        m_title.text = Localization.Get("COMPOSE_CREW_SLOT");

        UISprite sprite = m_slot.GetComponentInChildren<UISprite>();
        m_crew_icons = new List<UISprite>(MAX_CREW_ICON);
        // Clones nine copies and then adds the original last, so the pool holds exactly
        // MAX_CREW_ICON sprites with the template at index 9.
        CreateAndAddIcon(MAX_CREW_ICON-1, sprite);
        m_crew_icons.Add(sprite);
        this.Init();
    }


    private void CreateAndAddIcon(Int32 num, UISprite dupricate)
    {
        for (Int32 i = 0; i < num; ++i)
        {
            GameObject obj = GameObject.Instantiate(dupricate.gameObject);
            m_crew_icons.Add(obj.GetComponent<UISprite>());
            // Clones are parented to this object, not the grid, until SetHero adds the ones it
            // needs.
            obj.transform.parent = this.transform;
            obj.gameObject.SetActive(false);
        }
    }

    public void Init()
    {
        foreach (Transform obj in m_slot.GetChildList())
        {
            // Moves each icon back to this object so the grid is empty and no longer lays out
            // icons from the previous hero.
            obj.parent = transform;
            obj.gameObject.SetActive(false);
        }
        m_max_count = 0;
        m_slot_count = 0;
        m_set_count = 0;
    }

    public void SetHero(SvUserHeroData hero, bool future = false)
    {
        SvSoldierTeamObj bttdata = UserDataManager.Soldiers[hero.user_hero_id];

        Int32 slot_num = hero.slot_num;
        // The rarity lookup uses the rarity minus the evolve count, which is used as the key into
        // heroRarityList.
        Int32 rarity = hero.rarity - hero.evolve_count;
        SvHeroRarityData data = BaseDataManager.GetBaseData().heroRarityList[rarity];
        // Skips the rebuild when nothing counted has changed.
        if (m_slot_count == hero.slot_num && m_set_count == bttdata.crew_list.Length && m_max_count == data.max_slot_num)
        {
            return;
        }
        Init();
        m_max_count = data.max_slot_num;
        m_slot_count = hero.slot_num;
        m_set_count = bttdata.crew_list.Length;

        // In future mode every slot up to the rarity's maximum is shown, not only the opened ones.
        if (future)
        {
            slot_num = data.max_slot_num;
        }

        // Clamped so the loop never indexes past the pool; slots beyond ten are not drawn.
        if (slot_num > MAX_CREW_ICON)
        {
            slot_num = MAX_CREW_ICON;
        }

        // For example, with slot_num 3, one crew member, a maximum of 5 and future set, icons 0 to
        // 4 are shown: 0 active, 1 and 2 inactive, and 3 and 4 as frames.
        for (int i = 0; i < slot_num; ++i)
        {
            Transform t = m_crew_icons[i].transform;
            m_slot.AddChild(t);
            t.localScale = Vector3.one * icon_scaling;
            t.gameObject.SetActive(true);
            // Drawn one depth above the background so the icons stay visible on the button.
            m_crew_icons[i].depth = m_bg.depth + 1;
            if (i < bttdata.crew_list.Length)
            {
                m_crew_icons[i].spriteName = ACTIVE_ICON_SPR_NAME;
            }
            else if (i < hero.slot_num)
            {
                m_crew_icons[i].spriteName = INACTIVE_ICON_SPR_NAME;
            }
            else
            {
                m_crew_icons[i].spriteName = FUTURE_ICON_SPR_NAME;
            }
        }
    }

    public void SetButtonEnable(Boolean enable)
    {
        if (m_bg != null)
        {
            if (enable)
            {
                m_bg.spriteName = BG_ENABLE_SPR_NAME;
            }
            else
            {
                m_bg.spriteName = BG_UNABLE_SRP_NAME;
            }
        }

        if (m_collider != null)
        {
            // Turning off UIButtonColor stops its hover and press tint while disabled, and the
            // disabled collider stops clicks.
            UIButtonColor bcolor = m_collider.gameObject.GetComponent<UIButtonColor>();
            if (bcolor != null)
            {
                bcolor.enabled = enable;
            }
            m_collider.enabled = enable;
        }
    }

    public List<UISprite> GetCrewIcons()
    {
        // Returns the live pool list, not a copy, so changes by the caller affect this slot.
        return m_crew_icons;
    }

    private void OnButtonClicked(GameObject go)
    {
        if (eventSlotClicked != null)
        {
            SeManager.PlaySelect();
            eventSlotClicked();
        }
    }
}

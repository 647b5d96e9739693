/*
 * Builds one instance of the crew info cell prefab in one of three modes, chosen by Create. Crew
 * mode fills the portrait, level, rarity width and a reinforce button whose state depends on
 * whether next-level data exists. Bonus mode shows level-scaled hp and atk bonuses but is created
 * only when the crew has any. Special mode shows placeholder text. Every mode shows one of the two
 * halves, m_crew_info or m_bonus_cell, and hides the other. Awake records the rarity sprite's
 * prefab width as a per-rarity unit, which SetCrewInfo later multiplies.
 */
using UnityEngine;
using System;

public class CrewInfoCell : MonoBehaviour 
	{
    /// <summary>
    /// Returns null when no button is assigned to the cell.
    /// </summary>
    public GameObject ReinforceButton
    {
        get { return (m_reinforce_button != null) ? m_reinforce_button.gameObject : null; }
    }

    /// <summary>
    /// Width of the rarity sprite as set in the prefab, captured before any resizing.
    /// </summary>
    private int m_rarity_size;

	[SerializeField] private GameObject m_bonus_cell;
	[SerializeField] private GameObject m_crew_info;
	[SerializeField] private UILabel m_title;
    [SerializeField] private UILabel m_bonus_label;
    [SerializeField] private CrewTexture m_crew_tex;
    [SerializeField] private UILabel m_crew_level;
    [SerializeField] private UISprite m_crew_rarity;
    [SerializeField] private UILabel m_reinforce_label;
    [SerializeField] private UICustomLabel m_rein_cost_label;
    [SerializeField] private UILabel m_level_max_label;
    [SerializeField] private UIEventListener m_reinforce_button;

	/// <summary>
	/// MAX is not a cell mode. CrewInfoWindow loops over the indices below it.
	/// </summary>
	public enum CrewInfoCellType
	{
		Crew,
		Special,
		Bonus,
		MAX
	}

	private void Awake()
	{
        m_rarity_size = m_crew_rarity.width;
	}

    public CrewWork m_crew_work;
    private Action ReinforceDelegate;

	/// <summary>
	/// Returns null for Bonus when the crew has no hp or atk bonus, and for any value outside the
	/// three modes. Callers must check for null.
	/// </summary>
	public static CrewInfoCell  Create(SvUserCrewData crew_data, CrewInfoCellType type, Action reinforce = null)
	{
		switch (type) 
		{
		case CrewInfoCellType.Crew:
            return CrewInfo(crew_data, reinforce);
		case CrewInfoCellType.Bonus:
			return BonusList(crew_data);
		case CrewInfoCellType.Special:
			return SpecialList(crew_data);
		default:
			return null;
		}
	}
    private static CrewInfoCell CreateCell()
    {
        var obj = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/crew_info_cell.prefab") as GameObject;
        var crew_obj = SceneManager.Instantiate(obj) as GameObject;
        var script = crew_obj.GetComponent<CrewInfoCell>();
        return script;
    }

    private static CrewInfoCell CrewInfo(SvUserCrewData crew_data, Action reinforce)
    {
        var script = CreateCell();
        script.SetCrewInfo(crew_data, reinforce);
        return script;
    }

    public void SetCrewInfo(SvUserCrewData crew_data, Action reinforce)
    {
        m_bonus_cell.SetActive(false);
        m_crew_info.SetActive(true);
        m_crew_work = new CrewWork(crew_data);
        m_title.text = m_crew_work.Name;
        CrewTexture.AttachTo(m_crew_tex, m_crew_work.Visual, CrewTexture.Size.S, true);
        string crew_level = Localization.Get("CREW_SET_LEVEL");
        m_crew_level.text = string.Format(crew_level, m_crew_work.Level);
        // For example, a unit width of 20 and rarity 3 give a width of 60.
        m_crew_rarity.width = m_rarity_size * crew_data.rarity;
        // A null result means no next level exists. SetButton then shows the max-level label and
        // disables the button.
        SvCrewLevelData next_level_data = BaseDataManager.GetCrewLevelData(m_crew_work.GrowthType, m_crew_work.Level + 1);
        SetButton(next_level_data);
        // OnReinforce ignores clicks while this delegate is null.
        ReinforceDelegate = reinforce;
        m_reinforce_button.onClick = OnReinforce;
    }

    /// <summary>
    /// Shows either the reinforce label and food cost, or only the max-level label, depending on
    /// whether level_data exists. The cost shown is req_food_lv for the next level.
    /// </summary>
    private void SetButton(SvCrewLevelData level_data)
    {
        m_reinforce_label.gameObject.SetActive(level_data != null);
        m_rein_cost_label.gameObject.SetActive(level_data != null);
        m_level_max_label.gameObject.SetActive(level_data == null);
        if (level_data != null)
        {
            m_reinforce_label.text = Localization.Get("CREW_SET_REINFORCE");
            string consume = Localization.Get("CREW_SET_REINFORCE_COST");
            m_rein_cost_label.SetTagText(string.Format(consume, level_data.req_food_lv));
            SetButtonActive(m_reinforce_button.gameObject, true);
        }
        else
        {
            m_level_max_label.text = Localization.Get("CREW_SET_CANT_REINFORCE_MORE");
            SetButtonActive(m_reinforce_button.gameObject, false);
        }
    }

    /// <summary>
    /// Sets the visual state of every UIButton on the object and enables or disables its collider,
    /// which is what blocks clicks. The object must carry a Collider.
    /// </summary>
    private void SetButtonActive(GameObject btn, bool active)
    {
        var buttons = btn.GetComponents<UIButton>();
        foreach (UIButton b in buttons)
        {
            if (active)
            {
                b.SetState(UIButtonColor.State.Normal, true);
            }
            else
            {
                b.SetState(UIButtonColor.State.Disabled, true);
            }
        }
        btn.GetComponent<Collider>().enabled = active;
    }

    /// <summary>
    /// The select sound plays only when a reinforce handler is present.
    /// </summary>
    private void OnReinforce(GameObject go)
    {
        if (ReinforceDelegate != null)
        {
            SeManager.PlaySelect();
            ReinforceDelegate();
        }
    }

    private static CrewInfoCell BonusList(SvUserCrewData crew_data)
	{
        if (IsBonus(crew_data))
        {
            var script = CreateCell();
            script.SetBonus(crew_data);
            return script;
        }
        return null;
	}

    /// <summary>
    /// Checks the raw hp and atk fields. For example, hp 0 and atk 5 return true, while both at 0
    /// return false.
    /// </summary>
    private static bool IsBonus(SvUserCrewData crew_data)
    {
        if (crew_data.hp > 0)
        {
            return true;
        }
        if (crew_data.atk > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The values come from CrewUtil at the crew's current level, and each line is added only when
    /// its value is above zero. For example, hp 10 with atk 0 gives only the hp line and no
    /// newline. If both are zero or less, the label is empty.
    /// </summary>
    public void SetBonus(SvUserCrewData crew_data)
    {
        m_bonus_cell.SetActive(true);
        m_crew_info.SetActive(false);
        m_title.text = Localization.Get("CREW_SET_HERO_BONUS");
        string data = string.Empty;
        int hp = CrewUtil.GetHpPlus(crew_data, crew_data.level);
        if (hp > 0)
        {
            string hp_string = CrewUtil.GetHpString(hp);
            data += hp_string;
        }
        int atk = CrewUtil.GetAtkPlus(crew_data, crew_data.level);
        if (atk > 0)
        {
            if (data != string.Empty)
            {
                data += "\n";
            }
            string atk_string = CrewUtil.GetAtkString(atk);
            data += atk_string;
        }
        m_bonus_label.text = data;
    }

    /// <summary>
    /// Creates the placeholder cell without reading crew_data.
    /// </summary>
    private static CrewInfoCell SpecialList(SvUserCrewData crew_data)
    {
        var script = CreateCell();
        script.SetNull();
        return script;
    }

    private static bool IsSpecial(SvUserCrewData crew_data)
    {
        if (crew_data.skill1_id != 0)
        {
            return true;
        }
        if (crew_data.skill2_id != 0)
        {
            return true;
        }
        if (crew_data.skill3_id != 0)
        {
            return true;
        }
        if (crew_data.skillex_id != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Lists each non-zero skill id on its own line, in the order skill1, skill2, skill3 and then
    /// skillex.
    /// </summary>
    public void SetSpecial(SvUserCrewData crew_data)
    {
        m_bonus_cell.SetActive(true);
        m_crew_info.SetActive(false);
        m_title.text = Localization.Get("CREW_SET_SPECIALIST");
        string data = string.Empty;
        if (crew_data.skill1_id != 0)
        {
            data += "$スキル" + crew_data.skill1_id;
        }
        if (crew_data.skill2_id != 0)
        {
            if (data != string.Empty)
            {
                data += "\n";
            }
            data += "$スキル" + crew_data.skill2_id;
        }
        if (crew_data.skill3_id != 0)
        {
            if (data != string.Empty)
            {
                data += "\n";
            }
            data += "$スキル" + crew_data.skill3_id;
        }
        if (crew_data.skillex_id != 0)
        {
            if (data != string.Empty)
            {
                data += "\n";
            }
            data += "$スキル" + crew_data.skillex_id;
        }
        m_bonus_label.text = data;
    }

    private void SetNull()
    {
        m_bonus_cell.SetActive(true);
        m_crew_info.SetActive(false);
        m_title.text = Localization.Get("CREW_SET_SPECIALIST");
        m_bonus_label.text = "なし";
    }
	}

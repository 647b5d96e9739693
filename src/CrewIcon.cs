/*
 * Shows one user crew member on an icon and tracks its selection marker. SetCrew takes the crew
 * record, or an id looked up in UserDataManager.Crews, and toggles the widgets. It then wraps the
 * record in a CrewWork and fills the texture, name, level and rarity from it. A null record clears
 * the data and shows the not-set label instead. The two selection sprites live in
 * m_selected_markers, indexed by the Marker value, so SelectMode and SelectedNum rely on Awake
 * having filled that array first.
 */
using UnityEngine;

public class CrewIcon : IconBase
{
	public enum Marker
	{
		Single,
		Multi
	}

	private const string RARITY_NORMAL = "icon_rarity";

	private const string RARITY_UNIQUE = "icon_rarity_jc";

	private const string RARITY_LEGEND = "icon_rarity_legend";

	private const string RARITY_LEGEND_UNIQUE = "icon_rarity_legend_jc";

	[SerializeField]
	private UISprite m_button;

	[SerializeField]
	private CrewTexture m_crew_tex;

	[SerializeField]
	private UILabel m_crew_name;

	[SerializeField]
	private UILabel m_crew_level;

	[SerializeField]
	private UILabel m_not_set_label;

	[SerializeField]
	private UILabel m_level_shortage;

	[SerializeField]
	private UISprite m_rarity_icon;

	[SerializeField]
	private UISprite m_selected_multi;

	[SerializeField]
	private UISprite m_selected_single;

	[SerializeField]
	private UILabel m_selected_lbl;

	[SerializeField]
	private Marker m_marker;

	[SerializeField]
	private GameObject m_select_frame;

	[SerializeField]
	private GameObject m_fixed_drop_obj;

	[SerializeField]
	private GameObject m_legend_frame;

	private SvUserCrewData m_user_crew_data;

	private CrewWork m_crew_work;

	private int m_selected_num;

	/// <summary>
	/// Index 0 holds the single marker and index 1 the multi marker, matching the Marker values
	/// cast to int.
	/// </summary>
	private GameObject[] m_selected_markers = new GameObject[2];

	/// <summary>
	/// Width of one rarity star, read from the sprite width in Awake and multiplied by the rarity
	/// in SetRarityStars.
	/// </summary>
	private int m_rarity_star_width;

	public override IconType IconType => IconType.Crew;

	public Marker SelectMode
	{
		get
		{
			return m_marker;
		}
		set
		{
			// A mode change moves the visible marker only when the old one is active in the
			// hierarchy; otherwise the new mode simply applies on the next SelectedNum set.
			if (m_marker != value)
			{
				GameObject old_marker = m_selected_markers[(int)m_marker];
				if (old_marker.activeInHierarchy)
				{
					old_marker.SetActive(value: false);
					m_selected_markers[(int)value].SetActive(value: true);
				}
			}
			m_marker = value;
		}
	}

	public int SelectedNum
	{
		get
		{
			return m_selected_num;
		}
		set
		{
			// Zero or negative hides the current mode's marker. A positive count shows it and
			// writes the number into m_selected_lbl, which both modes share.
			if (value <= 0)
			{
				m_selected_markers[(int)m_marker].gameObject.SetActive(value: false);
			}
			else
			{
				m_selected_markers[(int)m_marker].gameObject.SetActive(value: true);
				m_selected_lbl.text = value.ToString();
			}
			m_selected_num = value;
		}
	}

	/// <summary>
	/// Returns 0 when no crew is set.
	/// </summary>
	public long UserCrewId => (m_user_crew_data != null) ? m_user_crew_data.user_crew_id : 0;

	public CrewWork Work => (m_crew_work != null) ? m_crew_work : null;

	public SvUserCrewData UserData => m_user_crew_data;

	public static CrewIcon Create()
	{
		return IconBase.Create<CrewIcon>(IconType.Crew);
	}

	protected override void Awake()
	{
		base.Awake();
		m_selected_multi.gameObject.SetActive(value: false);
		m_selected_single.gameObject.SetActive(value: false);
		m_rarity_star_width = m_rarity_icon.width;
		m_selected_markers[0] = m_selected_single.gameObject;
		m_selected_markers[1] = m_selected_multi.gameObject;
	}

	public void SetCrew(SvUserCrewData crew_data, bool is_button = true)
	{
		SetButtonStyle(is_button);
		SetWidgets(crew_data != null);
		if (crew_data != null)
		{
			SetCrewData(crew_data);
			SetCrewTex();
			SetCrewName();
			SetCrewLevel();
			SetRarityStars();
		}
		else
		{
			SetNone();
		}
	}

	/// <summary>
	/// An id missing from UserDataManager.Crews leaves the icon unchanged.
	/// </summary>
	public void SetCrew(long user_crew_id, bool is_button = true)
	{
		if (UserDataManager.Crews.ContainsKey(user_crew_id))
		{
			SetCrew(UserDataManager.Crews[user_crew_id], is_button);
		}
	}

	private void SetWidgets(bool active)
	{
		m_crew_tex.gameObject.SetActive(active);
		m_crew_level.gameObject.SetActive(active);
		m_rarity_icon.gameObject.SetActive(active);
		m_crew_name.gameObject.SetActive(active);
		m_not_set_label.gameObject.SetActive(!active);
		// The level shortage label and the select frame are hidden on every SetCrew, whatever the
		// data.
		m_level_shortage.gameObject.SetActive(value: false);
		m_select_frame.SetActive(value: false);
	}

	private void SetCrewData(SvUserCrewData crew_data)
	{
		m_user_crew_data = crew_data;
		m_crew_work = new CrewWork(crew_data);
	}

	private void SetDataNull()
	{
		m_user_crew_data = null;
		m_crew_work = null;
	}

	private void SetCrewTex()
	{
		CrewTexture.AttachTo(m_crew_tex, m_crew_work.Visual, CrewTexture.Size.S);
	}

	private void SetCrewName()
	{
		m_crew_name.text = m_crew_work.Name;
	}

	private void SetCrewLevel()
	{
		string format = Localization.Get("COMMON_ICON_LEVEL");
		m_crew_level.text = string.Format(format, m_crew_work.Level);
		// Limit-broken crews get a red outline on the level text, others a black one. The
		// NGUIColorInheritance expected on this object is then refreshed with the new effect
		// color.
		if (m_crew_work.IsLimitBreak)
		{
			m_crew_level.effectColor = Color.red;
		}
		else
		{
			m_crew_level.effectColor = Color.black;
		}
		NGUIColorInheritance color_inheritance = GetComponent<NGUIColorInheritance>();
		color_inheritance.UpdateEffectColor(m_crew_level);
		color_inheritance.ForceUpdateColor();
	}

	private void SetRarityStars()
	{
		// Example: rarity 3 with a 20-pixel star width gives a 60-pixel sprite.
		m_rarity_icon.width = m_crew_work.Rarity * m_rarity_star_width;
		// Unique and legend together pick the legend unique sprite; unique alone picks the unique
		// sprite; legend alone picks the legend sprite; any other crew gets the normal one. The
		// legend frame follows the legend check.
		string spriteName = "icon_rarity";
		if (m_crew_work.IsUnique)
		{
			if (CrewUtil.IsLegendCrew(m_crew_work.UserCrewId))
			{
				spriteName = "icon_rarity_legend_jc";
			}
			else
			{
				spriteName = "icon_rarity_jc";
			}
		}
		else if (CrewUtil.IsLegendCrew(m_crew_work.UserCrewId))
		{
			spriteName = "icon_rarity_legend";
		}
		m_rarity_icon.spriteName = spriteName;
		m_legend_frame.SetActive(CrewUtil.IsLegendCrew(m_crew_work.UserCrewId));
	}

	private void SetNone()
	{
		SetDataNull();
		m_not_set_label.text = Localization.Get("CREW_SET_NOT_SET");
		// Setting SelectedNum to 0 hides only the current mode's marker, so both sprites are then
		// hidden explicitly.
		SelectedNum = 0;
		m_selected_multi.gameObject.SetActive(value: false);
		m_selected_single.gameObject.SetActive(value: false);
		m_legend_frame.SetActive(value: false);
	}

	public void SetSelectFrame(bool active)
	{
		m_select_frame.SetActive(active);
	}

	public void Extend_UnableSelect(CrewIconExtend_UnableSelect.Situation situation)
	{
		// The component is fetched or added on first use. The situation is stored before the None
		// check, and Apply runs only for other situations.
		CrewIconExtend_UnableSelect unable_select = base.gameObject.GetComponent<CrewIconExtend_UnableSelect>();
		if (unable_select == null)
		{
			unable_select = base.gameObject.AddComponent<CrewIconExtend_UnableSelect>();
		}
		unable_select.situation = situation;
		// None disables the component rather than removing it, so a later call reuses it.
		if (situation == CrewIconExtend_UnableSelect.Situation.None)
		{
			unable_select.enabled = false;
			return;
		}
		unable_select.enabled = true;
		unable_select.Apply();
	}

	public void SetFixedDropLabel(bool active)
	{
		// The fixed-drop object is optional and may be unassigned.
		if (m_fixed_drop_obj != null)
		{
			m_fixed_drop_obj.SetActive(active);
		}
	}
}

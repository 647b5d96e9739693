/*
 * Builds NGUI-colored multi-line bonus text for a hero or crew member and shows it in a label,
 * resetting the scroll view after the hero and crew summaries. Each line comes from HeroUtil,
 * CrewUtil or localized formats. Lines are joined by newlines only between entries, and the whole
 * text is wrapped in a normal color tag.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICrewSkillBonusLabel : MonoBehaviour
{
	#region variable

	[SerializeField]
	private UILabel		m_label;
	[SerializeField]
	private UIScrollView	m_scroll;

	#endregion
	#region constant

	/// <summary>
	/// NGUI color tag opened around the whole text; ColorChangeNormal closes it with "[-]".
	/// </summary>
	private string 	NORMAL_COLOR_CODE  = "[282828]";

	#endregion
	#region function

	/// <summary>
	/// An unknown hero id still sets the label, to just the empty color-wrapped text.
	/// </summary>
	public void SetHeroBonus( long user_hero_id )
	{
		string text = string.Empty;

		if ( UserDataManager.Heroes.ContainsKey ( user_hero_id ) )
		{
			// HP comes first while text is still empty, so no separator is added before it.
			string tmp = HpText ( user_hero_id );
			text += tmp;

			tmp = AtkText ( user_hero_id );
			if ( tmp != string.Empty )
			{
				Indention ( ref text );
				text += tmp;
			}
			
			tmp = CannonSkillText ( user_hero_id );
			if ( tmp != string.Empty )
			{
				Indention ( ref text );
				text += tmp;
			}
			
			tmp = CannonIntervalText ( user_hero_id );
			if ( tmp != string.Empty )
			{
				Indention ( ref text );
				text += tmp;
			}

			// Active crew bonuses get their skill name colored.
			Dictionary<int, float> bonusDictinary = HeroUtil.GetCrewBonusDictinary ( user_hero_id );
			foreach ( int key in bonusDictinary.Keys )
			{
				tmp = HeroUtil.GetCrewBonusStr ( key, bonusDictinary[key] );
				if ( tmp != string.Empty )
				{
					CrewUtil.ColoringSkillName ( ref tmp );
					Indention ( ref text );
					text += tmp;
				}
			}

			// Inactive crew bonuses are struck through and colored as invalid, after the active
			// ones.
			Dictionary<int, float> invalidBonusDictioanry = HeroUtil.GetInvalidCrewBonusDictionary ( user_hero_id );
			foreach ( int key in invalidBonusDictioanry.Keys )
			{
				tmp = HeroUtil.GetCrewBonusStr ( key, invalidBonusDictioanry[key] );
				if ( tmp != string.Empty )
				{
					CrewUtil.CancellationLine ( ref tmp );
					CrewUtil.ColoringInvalid ( ref tmp );

					Indention ( ref text );
					text += tmp;
				}
			}
		}

		ColorChangeNormal(ref text);
		SetText(text);
		m_scroll.ResetPosition();
	}

	/// <summary>
	/// Positive values use the plus format, negative ones the "_M" format, and zero gives an empty
	/// string so the caller skips the line; for example -3 is formatted with CREW_SET_HERO_HP_M.
	/// </summary>
	string HpText(long user_hero_id)
	{
		int	hpPlus	= HeroUtil.GetCrewBonusHP ( user_hero_id );
		string str = string.Empty;

		if ( hpPlus > 0 ) 
		{
			str = Localization.Get("CREW_SET_HERO_HP");
		}
		else
		{
			str = Localization.Get("CREW_SET_HERO_HP_M");
		}

		if ( hpPlus != 0 )
		{
			return string.Format( str, hpPlus ) ;
		}
		else
		{
			return string.Empty;
		}
	}

	string AtkText(long user_hero_id)
	{
		int atkPlus	= HeroUtil.GetCrewBonusATK ( user_hero_id );
		string str = string.Empty;

		if ( atkPlus > 0 ) 
		{
			str = Localization.Get("CREW_SET_HERO_ATK");
		}
		else
		{
			str = Localization.Get("CREW_SET_HERO_ATK_M");
		}

		if ( atkPlus != 0 )
		{
			return string.Format( str, atkPlus ) ;
		}
		else
		{
			return string.Empty;
		}
	}
	
	string CannonSkillText(long user_hero_id)
	{
		int cs	= HeroUtil.GetCrewBonusCannonSkill ( user_hero_id );
		string str = string.Empty;

		if ( cs > 0 ) 
		{
			str = Localization.Get("CREW_SET_HERO_CANNON_SKILL");
		}
		else
		{
			str = Localization.Get("CREW_SET_HERO_CANNON_SKILL_M");
		}

		if ( cs != 0 )
		{
			return string.Format( str, cs );
		}
		else
		{
			return string.Empty;
		}
	}

	string CannonIntervalText(long user_hero_id)
	{
		int ci	= HeroUtil.GetCrewBonusCannonInterval ( user_hero_id );
		string str = string.Empty;
		
		if ( ci > 0 ) 
		{
			str = Localization.Get("CREW_SET_HERO_CANNON_INTERVAL");
		}
		else
		{
			str = Localization.Get("CREW_SET_HERO_CANNON_INTERVAL_M");
		}
		
		if ( ci != 0 )
		{
			return string.Format( str, ci );
		}
		else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Lists skills 1, 2, 3 and the extra skill in that order, skipping id 0; only the extra skill
	/// passes true as the last argument. Stat lines follow and appear only when nonzero.
	/// </summary>
	public void SetCrewBonus( long user_crew_id, int selected_personal_id = 0 )
	{
		string text = string.Empty;
		
		if ( UserDataManager.Crews.ContainsKey ( user_crew_id ) )
		{
			SvUserCrewData data = UserDataManager.Crews [ user_crew_id ];
			
			if ( data.skill1_id  != 0 )
			{
				string skill_str = CrewUtil.GetCrewSkillAndExplainText ( data.skill1_id, true, selected_personal_id, false );
				AddText ( ref text, skill_str );
			}
			if ( data.skill2_id  != 0 )
			{
				string skill_str = CrewUtil.GetCrewSkillAndExplainText ( data.skill2_id, true, selected_personal_id, false );
				AddText ( ref text, skill_str );
			}
			if ( data.skill3_id  != 0 )
			{
				string skill_str = CrewUtil.GetCrewSkillAndExplainText ( data.skill3_id, true, selected_personal_id, false );
				AddText ( ref text, skill_str );
			}
			if ( data.skillex_id != 0  )
			{
				string skill_str = CrewUtil.GetCrewSkillAndExplainText ( data.skillex_id, true, selected_personal_id, true );
				AddText ( ref text, skill_str );
			}
			
			if ( data.hp  != 0 )
			{
				string hpStr = CrewUtil.GetHpString ( data.hp );
				AddText ( ref text, hpStr );
			}
			if ( data.atk != 0 )
			{
				string atkStr = CrewUtil.GetAtkString ( data.atk );
				AddText ( ref text, atkStr );
			}
			if ( data.cannon_skill != 0 )
			{
				string cs = CrewUtil.GetCannonSkillPlusString ( data.cannon_skill );
				AddText ( ref text, cs );
			}
			if ( data.cannon_interval != 0 )
			{
				string ci = CrewUtil.GetCannonIntervalPlusString ( data.cannon_interval );
				AddText ( ref text, ci );
			}
		}
		
		ColorChangeNormal(ref text);
		SetText(text);
		m_scroll.ResetPosition();
	}

	/// <summary>
	/// Same skill lines as SetCrewBonus, but each stat line also shows its gain at the next level;
	/// unlike the other setters, the scroll position is left as it is.
	/// </summary>
	public void SetCrewBonusNextPlus( long user_crew_id, int selected_personal_id = 0 )
	{
		string text = string.Empty;
		
		if ( UserDataManager.Crews.ContainsKey ( user_crew_id ) )
		{
			SvUserCrewData data = UserDataManager.Crews [ user_crew_id ];

			{
				if ( data.skill1_id  != 0 )
				{
					string skill_str = CrewUtil.GetCrewSkillAndExplainText ( data.skill1_id, true, selected_personal_id, false );
					AddText ( ref text, skill_str );
				}
				if ( data.skill2_id  != 0 )
				{
					string skill_str = CrewUtil.GetCrewSkillAndExplainText ( data.skill2_id, true, selected_personal_id, false );
					AddText ( ref text, skill_str );
				}
				if ( data.skill3_id  != 0 )
				{
					string skill_str = CrewUtil.GetCrewSkillAndExplainText ( data.skill3_id, true, selected_personal_id, false );
					AddText ( ref text, skill_str );
				}
				if ( data.skillex_id != 0  )
				{
					string skill_str = CrewUtil.GetCrewSkillAndExplainText ( data.skillex_id, true, selected_personal_id, true );
					AddText ( ref text, skill_str );
				}
			}

			{
				// Gain is the bonus at level + 1 minus the current one: current HP 120 and
				// next-level 135 gives a gain of 15, appended with CREW_SET_UP_VALUE.
				int	hp	= CrewUtil.GetHpPlus ( data, data.level + 1 ) - data.hp;

				// The line appears when either the current value or the gain is nonzero.
				if ( hp  != 0 || data.hp != 0 )
				{
					string hpStr = CrewUtil.GetHpString ( data.hp );
					if ( hp != 0 )
					{
						string SET_UP_VALUE = Localization.Get ( "CREW_SET_UP_VALUE" );
						hpStr += string.Format ( SET_UP_VALUE, hp );
					}
					AddText ( ref text, hpStr );
				}

				int	atk	= CrewUtil.GetAtkPlus ( data, data.level + 1 ) - data.atk;
				if ( atk != 0 || data.atk != 0 )
				{
					string atkStr = CrewUtil.GetAtkString ( data.atk );
					if ( atk != 0 )
					{
						string SET_UP_VALUE = Localization.Get ( "CREW_SET_UP_VALUE" );
						atkStr += string.Format ( SET_UP_VALUE, atk );
					}
					AddText ( ref text, atkStr );
				}

				int	cs	= CrewUtil.GetCannonSkillPlus ( data, data.level + 1 ) - data.cannon_skill;
				if ( cs != 0 || data.cannon_skill != 0 )
				{
					string cs_str = CrewUtil.GetCannonSkillPlusString ( data.cannon_skill );
					if ( cs != 0 )
					{
						string SET_UP_VALUE = Localization.Get ( "CREW_SET_UP_VALUE" );
						cs_str += string.Format ( SET_UP_VALUE, cs );
					}
					AddText ( ref text, cs_str );
				}

				int	ci	= CrewUtil.GetCannonIntervalPlus ( data, data.level + 1 ) - data.cannon_interval;
				if ( ci != 0 || data.cannon_interval != 0 )
				{
					string ci_str = CrewUtil.GetCannonIntervalPlusString ( data.cannon_interval );
					if ( ci != 0 )
					{
						string SET_UP_VALUE = Localization.Get ( "CREW_SET_UP_VALUE" );
						ci_str += string.Format ( SET_UP_VALUE, ci );
					}
					AddText ( ref text, ci_str );
				}
			}
		}
		
		ColorChangeNormal(ref text);
		SetText(text);
	}

	void AddText(ref string text, string add)
	{
		Indention(ref text);
		text += add;
	}

	void Indention(ref string text)
	{
		// A newline is added only after existing text, so the result never starts with a blank
		// line.
		if ( text != string.Empty ) text += "\n";
	}

	void ColorChangeNormal( ref string text )
	{
		text  = NORMAL_COLOR_CODE + text + "[-]";
	}

	public void SetText(string text)
	{
		m_label.text = text;
	}

	#endregion
}

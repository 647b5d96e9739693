/*
 * Drives a battle icon that pairs a hero with a ship. Load sets the friend name, hero texture,
 * ship category sprite and hero name. Later calls update the tint, lock, reload fill, HP bars,
 * skill gauge and pinch, stance and stack indicators. The visibility setters return early when
 * nothing changed, so they can be called every frame.
 */
using UnityEngine;

public class UIHeroShipIcon : MonoBehaviour
{
	public GameObject m_friend_obj;
	public UILabel m_friend_text;
	public UIWidget m_btn_widget;
	public Color m_disable_color;
	public UILabel m_name_label;
	public UIWidget m_hero_tex_widget;
	public UISprite m_ship_sprite;
	public UIWidget m_ship_tex_widget;

	public GameObject m_hero_inactive;
	public GameObject m_ship_inactive;

	public UISprite m_reload_obj;

	public Animation m_hero_anim;
	public Animation m_ship_anim;

	public UISprite m_skill_eff;

	private bool	m_hero_awaken = false;

	public UISprite m_hp_slider;
	public UISprite m_hp_slider2;
	public UIPanel m_hp_slider3;
	public UISlider m_skill_slider;

	public Animation m_pinch_effect_anim;
	public bool m_lock = false;
	public Color m_lock_color;
	public GameObject m_lock_obj;

	public Animation m_stance_skill_anim;
	public UILabel m_stance_skill_Label;
	/// <summary>
	/// -1 marks that no count has been shown yet, so the first call with count 0 is not skipped.
	/// </summary>
	public int m_stance_skill_count = -1;

	public GameObject m_stack_view;
	public UILabel m_stack_count_text;
	public int m_stack_count = -1;

	/// <summary>
	/// Label for a stance count; only counts 0 to 9 have an entry.
	/// </summary>
	protected static readonly string[] STANCE_ICON_LABEL = new string[10]{ "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX", "X" };
	
	/// <summary>
	/// Chooses white or the disabled color, and then, when locked, keeps only that choice's alpha
	/// and uses the lock color's RGB.
	/// </summary>
	public void SetIconActive(bool flag)
	{
		if(flag)
		{
			m_btn_widget.color = Color.white;
			m_hero_tex_widget.color = Color.white;
		}else
		{
			m_btn_widget.color = m_disable_color;
			m_hero_tex_widget.color = m_disable_color;
		}
		if (m_lock)
		{
			Color color = new Color( m_lock_color.r, m_lock_color.g, m_lock_color.b, m_btn_widget.color.a );
			m_btn_widget.color = color;
			m_hero_tex_widget.color = color;
		}
	}

	/// <summary>
	/// The lock flag stays set, so later SetIconActive calls keep the lock tint.
	/// </summary>
	public void SetIconLock()
	{
		m_lock = true;
		m_btn_widget.color = m_lock_color;
		m_hero_tex_widget.color = m_lock_color;
		m_ship_tex_widget.color = m_lock_color;
		m_lock_obj.SetActive( true );
	}

	public void Load(int ship_id, int hero_id, bool hero_awaken, FRIEND_NAME_TYPE friend_name_type )
	{
		m_skill_eff.gameObject.SetActive(false);
		SetFriendName( friend_name_type );
		LoadHeroIcon ( hero_id, hero_awaken );
		LoadShipCategoryIcon( ship_id );
		m_name_label.text = GetHeroName( hero_id );
	}

	private void SetFriendName( FRIEND_NAME_TYPE friend_name_type )
	{
		if( friend_name_type == FRIEND_NAME_TYPE.NONE )
		{
			m_friend_obj.SetActive( false );
		}
		else
		{
			m_friend_obj.SetActive( true );
			m_friend_text.text = BtlFunc.GetFriendName( friend_name_type );
		}
	}

	private void LoadHeroIcon( int hero_id, bool hero_awaken )
	{
		if ( hero_id > 0 )
		{
			// Hero ids of 0 or below only log a warning and leave the previous texture.
			SvHeroData hero_data	= BaseDataManager.GetBaseData().heroList[hero_id];
			string tex_path			= CharaHero.GetTexPath( hero_data, hero_awaken );

			m_hero_tex_widget.mainTexture = (Texture2D)ResourceLoader.Load( tex_path );
		}else
		{
			BtlFunc.DEBUG_WARNING( "HERO_IDがおかしいです。" + hero_id );
		}
	}

	private void LoadShipCategoryIcon(int ship_id )
	{
		if ( ship_id > 0 )
		{
			ClShipData ship_data    = DataTableManager.GetData<ClShipData>( ship_id );
			m_ship_sprite.spriteName = ship_data.category_icon_name;
		}else
		{
			BtlFunc.DEBUG_WARNING( "SHIP_IDがおかしいです。" + ship_id );
		}
	}
	
	private string GetHeroName( int hero_id )
	{
		if ( hero_id > 0 )
		{
			SvHeroData data     = CharaHero.GetSvHeroData( hero_id );
			return HeroUtil.GetName( data.id );
		}else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Clears and hides the reload fill, shows the hero inactive overlay and hides the skill
	/// effect.
	/// </summary>
	public void SetHeroDead()
	{
		SetIconActive(true);
		SetReloadAmount(0.0f);
		SetReload(false);
		m_hero_inactive.SetActive(true);
		SetSkillEff(false);
	}

	public void SetHeroResurrection()
	{
		m_hero_inactive.SetActive(false);
	}

	public void SetShipDead()
	{
		m_ship_inactive.SetActive(true);
	}

	public void SetShipSelected(bool b)
	{
		m_ship_inactive.SetActive(b);
	}

	public void SetReloadAmount( float amount )
	{
		m_reload_obj.fillAmount = amount;
	}

	public void SetReload( bool flag )
	{
		// SetActive is called only when the visibility actually changes.
		if(m_reload_obj.gameObject.activeSelf != flag)
		{
			m_reload_obj.gameObject.SetActive(flag);
		}
	}

	public void SetSkillEff(bool b)
	{
		m_skill_eff.gameObject.SetActive(b);
	}

	public void SetHPSlider(float amount, float amount2, float amount3)
	{
		m_hp_slider.fillAmount = amount;
		m_hp_slider2.fillAmount = amount2;
		if(m_hp_slider3 != null)
		{
			// The clip offset slides with the third amount: 1 gives 0, 0.5 gives -45, 0 gives -90.
			float offset_pos = -90 * ( 1 - amount3 );
			m_hp_slider3.clipOffset = new Vector2(offset_pos, 0f);
		}
	}

	public void SetSkillSlider(float amount)
	{
		m_skill_slider.value = amount;
	}

	public void SetPinchEffect( bool flag )
	{
		// Returns early so that the pinch animation is not restarted while it is already showing.
		if( flag == m_pinch_effect_anim.gameObject.activeSelf )
			return;
		m_pinch_effect_anim.gameObject.SetActive( flag );
		if( flag )
		{
			m_pinch_effect_anim.Play( "pinch" );
		}
		else
		{
			m_pinch_effect_anim.Stop();
		}
	}

	public void SetStanceSkillIcon( bool flag, int count = 0 )
	{
		// Skips when both the visibility and the count are unchanged.
		if( flag == m_stance_skill_anim.gameObject.activeSelf && m_stance_skill_count == count )
			return;

		m_stance_skill_anim.gameObject.SetActive( flag );
		if( flag )
		{
			m_stance_skill_anim.Play( "StanceSkill" );

			// The label and stored count update only once the animation is past 0.5 s; before that
			// the old count stays, so repeated calls keep playing until the update lands.
			if( m_stance_skill_anim[ "StanceSkill" ].time > 0.5f )
			{
				// Counts outside 0 to 9 leave the label unchanged but are still recorded.
				if( 0 <= count && count < 10 )
				{
					m_stance_skill_Label.text = STANCE_ICON_LABEL[ count ];
				}
				m_stance_skill_count = count;
			}
		}
		else
		{
			m_stance_skill_anim.Stop();
		}
	}
	
	public void SetStackView( bool flag, int count )
	{
		if( flag == m_stack_view.activeSelf &&
		    m_stack_count == count )
		{
			return;
		}
		
		m_stack_view.SetActive( flag );
		// The text is reformatted only when the count changes; the visibility is set separately.
		if( m_stack_count != count )
		{
			m_stack_count = count;
			m_stack_count_text.text = string.Format( Localization.Get( "BTL_STACK_COUNT" ), count );
		}
	}
}

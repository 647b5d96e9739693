/*
 * Drives a battle gauge widget. SetAmount sets the fill levels on one or two sprites, stretches
 * the frame and the rarity background sideways by the second fill amount, and slides a clipping
 * panel by a third amount. The other setters show or hide the leader name, show or hide the rarity
 * background, and set the hero type icon and job level text. Several parts are null-checked, so a
 * gauge built without them still works.
 */
using UnityEngine;

public class BtlGauge : BtlSpriteBase
{
	[SerializeField]
	private UISprite m_gauge_sprite;
	[SerializeField]
	private UISprite m_gauge_sprite2;
	[SerializeField]
	private UIPanel  m_gauge_panel;
	[SerializeField]
	private UISprite m_frame;
	public  UILabel m_leader_name;
	public GameObject m_rare_obj;
	public UISprite m_hero_type_icon;
	public UILabel m_job_level;

	public Vector3 m_frame_scale;

	public void SetAmount( float amount1, float amount2, float amount3 = 0.0f )
	{
		m_gauge_sprite.fillAmount = amount1;

		if(m_gauge_sprite2 != null)
		{
			m_gauge_sprite2.fillAmount = amount2;
		}


		// Horizontal stretch factor: an amount2 of 0.5 gives 1.5, so the frame and the rarity
		// background become half again as wide along x only.
		float scale = 1f + amount2;
		
		Vector3 triName = new Vector3(1,1,1);

		// フレームの調整
		if(m_frame != null)
		{
			// The frame keeps its authored m_frame_scale and only x is multiplied, while the
			// rarity background starts from unit scale.
			triName = m_frame_scale;
			triName.x *= scale;
			m_frame.transform.localScale = triName;
		}
		// 背景のエフェクトの調整
		if(m_rare_obj != null)
		{
			triName = new Vector3(1,1,1);
			triName.x *= scale;
			m_rare_obj.transform.localScale = triName;
		}

		if(m_gauge_panel != null)
		{
			// Slides the clip by up to 54 units: an amount3 of 0 gives 54, 1 gives 0, and 0.25
			// gives 40.5.
			float width = 54 * (1.0f - amount3);

			m_gauge_panel.clipOffset = new Vector2( width, 0 );
		}

	}

	/// <summary>
	/// リーダー名を表示する
	/// </summary>
	/// <param name="name">Name.</param>
	public void SetLeaderName( string name )
	{
		if(m_leader_name != null)
		{
			m_leader_name.text = name;
		}
	}

	/// <summary>
	/// リーダー名表示フラグをセットする
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void SetLeaderNameFlag( bool flag )
	{
		// The label is only written when its enabled state actually differs.
		if( m_leader_name.enabled != flag )
		{
			m_leader_name.enabled = flag;
		}
	}

	/// <summary>
	/// rareを表示する
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void SetRarityBg( bool flag )
	{
		if(m_rare_obj != null)
		{
			m_rare_obj.SetActive( flag );
		}
	}

	/// <summary>
	/// ヒーロータイプアイコンとジョブレベルを表示する
	/// </summary>
	/// <param name="hero_id">Hero id.</param>
	/// <param name="awoken">If set to <c>true</c> awoken.</param>
	/// <param name="job_level">Job level.</param>
	public void SetHeroTypeIcon( int hero_id, bool awoken, int job_level )
	{
		// Without an icon sprite, the job level text is left untouched too.
		if(m_hero_type_icon == null)
		{
			return;
		}

		m_hero_type_icon.spriteName = HeroUtil.GetHeroTypeIconName( hero_id, awoken, job_level );
		m_job_level.text = HeroUtil.GetHeroJobLevelStr( job_level );
	}




}

/*
 * Shows one hero's row on the battle result screen: name, level, experience gauge, icon and a
 * level-up effect. SetResultHero must be called first with the pre-battle data; it caches the
 * hero's master data, draws the old gauge and builds the icon. StartLevelUp takes the post-battle
 * data, records the start and target level and fill, shows the experience gained, and raises
 * m_level_up_play. Each Update then calls ExecLevelUp, which advances the drawn level and fill
 * through UIResultLevel.CalcLevelUp until that reports the end. CalcHeroLevelAmount depends on the
 * growth type cached by SetResultHero.
 */
using UnityEngine;

public class UIResultHero : MonoBehaviour {

	public UIResultLevel	m_owner;
	public UILabel			m_hero_name;
	public UILabel			m_hero_lv;
	public UILabel			m_hero_lv_up;
	public GameObject		m_hero_lv_up_obj;
	public UITweener[]		m_hero_lv_up_tweeners;
	public UISprite			m_hero_lv_gauge;
	public GameObject		m_icon_bg;
	public UILabel			m_hero_comment;
	public UILabel			m_exp_label;
	public BoxCollider		m_box_collider;

	public SvUserHeroData	m_old_user_hero_data;
	private SvUserHeroData	m_new_user_hero_data;

	private bool			m_level_up_play;
	private int				m_draw_lv;
	private float			m_draw_exp_amount;
	private int				m_tgt_lv;
	private float			m_tgt_exp_amount;
	private bool			m_oneshot_voice;

	private SvHeroData m_sv_hero_data;
	private HeroIcon m_hero_icon;

	void Start()
	{
		this.m_level_up_play		= false;
		this.m_draw_lv				= 0;
		this.m_draw_exp_amount		= 0.0f;
		this.m_tgt_lv				= 0;
		this.m_tgt_exp_amount		= 0.0f;
		this.m_oneshot_voice		= false;
	}

	void OnDestory()
	{
	}

	void Update()
	{
		ExecLevelUp();
	}

	/// <summary>
	/// 英雄リザルトのセットアップ
	/// </summary>
	public void SetResultHero( SvUserHeroData old_user_hero_data )
	{
		m_old_user_hero_data = old_user_hero_data;

		// SVデータ
		m_sv_hero_data	= CharaHero.GetSvHeroData( old_user_hero_data.hero_id );

		m_hero_name.text = HeroUtil.GetName( old_user_hero_data.hero_id );	// Heroの名前を登録
		m_hero_lv.text = Localization.Get("RESULT_LV") + old_user_hero_data.level;

		m_hero_lv_up_obj.SetActive( false );
		// Passing true includes inactive children, since the level-up object was just deactivated.
		this.m_hero_lv_up_tweeners = this.m_hero_lv_up_obj.GetComponentsInChildren< UITweener >( true );


		// レベルのゲージをセット
		int cur_exp = old_user_hero_data.exp;

		int cur_lv				= old_user_hero_data.level;
		int next_lv				= cur_lv + 1;

		// The initial gauge is drawn from the pre-battle level and experience.
		m_hero_lv_gauge.fillAmount = CalcHeroLevelAmount( cur_lv, next_lv, cur_exp );


		// アイコンを生成
		m_hero_icon = HeroIcon.Create();
		m_hero_icon.SetHero( old_user_hero_data, HeroUtil.IsAwoken(old_user_hero_data.hero_id),
			HeroUtil.GetEventEffectValue_ItemDrop( old_user_hero_data.hero_id, true ),
			HeroUtil.GetEventEffectValue_Exp( old_user_hero_data.hero_id, true ), 0.0f );
		m_hero_icon.gameObject.transform.parent = m_icon_bg.transform;
		m_hero_icon.gameObject.transform.localScale = Vector3.one;
		m_hero_icon.gameObject.transform.localPosition = Vector3.zero;
		// The icon's own level display is hidden; this row shows the level in its labels.
		m_hero_icon.SetActiveHeroLevel( false );

	}


	//	総合経験値から、「現在の進捗ゲージ位置」を計算する関数
	private float CalcHeroLevelAmount( int lv, int next_lv, int exp )
	{
		// Level data is looked up by the hero's growth type; req_exp is used as the experience
		// threshold of each level.
		int growth_type		= m_sv_hero_data.growth_type;

		SvHeroLevelData lv_data		= BaseDataManager.GetHeroLevelData( growth_type, lv );
		SvHeroLevelData next_lv_data	= BaseDataManager.GetHeroLevelData( growth_type, next_lv );

		int cur_lv_total_exp	= 0;
		int next_lv_total_exp	= 0;

		bool is_max_lv			= false;		// 現在レベルはもう最大か？
		bool is_invalid_lv		= false;		// 現在レベルのデータが未登録か？

		if ( lv_data != null )
		{
			cur_lv_total_exp	= lv_data.req_exp;
		}
		else
		{
			BtlFunc.DEBUG_WARNING( "英雄レベルデータがありません。 : Lv." + lv );
			BtlFunc.DEBUG_BREAK();

			is_invalid_lv		= true;
		}

		if ( next_lv_data != null )
		{
			next_lv_total_exp	= next_lv_data.req_exp;
		}
		else
		{
			is_max_lv			= true;
		}

		// 現在レベルのデータが存在しない場合は、ゲージを表示しない。
		if ( is_invalid_lv )
		{
			return 0.0f;
		}

		// 今レベルは最大の場合は、ゲージは最大で表示。
		if ( is_max_lv )
		{
			return 1.0f;
		}

		// Otherwise UIResultLevel.CalcExpAmount turns exp into a fill between the current and next
		// level thresholds.
		return UIResultLevel.CalcExpAmount( exp, cur_lv_total_exp, next_lv_total_exp );
	}


	/// <summary>
	/// 英雄のレベルアップを開始させる
	/// </summary>
	public void StartLevelUp( SvUserHeroData new_user_hero_data )
	{
		m_new_user_hero_data = new_user_hero_data;

		int		old_lv	= m_old_user_hero_data.level;

		// ゲージパラメータを抽出
		int		new_lv	= m_new_user_hero_data.level;

		int		cur_exp = m_new_user_hero_data.exp;

		int		cur_lv	= m_new_user_hero_data.level;
		int		next_lv	= cur_lv + 1;


		m_draw_lv				= old_lv;
		// The effect starts from the gauge's current fill rather than recomputing it from the old
		// data.
		m_draw_exp_amount		= m_hero_lv_gauge.fillAmount;

		m_tgt_lv				= new_lv;
		// The target fill is computed from the new level and experience, so it reflects any level
		// gained.
		m_tgt_exp_amount		= CalcHeroLevelAmount( cur_lv, next_lv, cur_exp );

		m_level_up_play			= true;

		// 取得経験値の加算
		int	echive_exp = m_new_user_hero_data.exp - m_old_user_hero_data.exp;
		string exp_str	= Localization.Get("RESULT_EXP_ADD");
		exp_str			= exp_str.Replace( "{0}", echive_exp.ToString() );
		// The text is colored when a quest experience campaign is active or the hero's event
		// experience multiplier exceeds 1.
		if ( IsExpUpColor( m_old_user_hero_data.hero_id ) ) ColorCode.ApplyColor_String( ref exp_str, ColorType.CampaignNo );
		m_exp_label.text = exp_str;
	}

	/// <summary>
	/// 経験値ラベルにCampaign色をつける必要があるか
	/// </summary>
	private bool IsExpUpColor( int hero_id )
	{
		SvCampaignData campaign;
		if ( CampaignUtil.IsBattleCampaign( out campaign, CampaignTypeDef.QUEST_EXP_RATE ) ) return true;

		if ( HeroUtil.GetEventEffectValue_Exp( hero_id, true ) > 1 ) return true;

		return false;
	}

	/// <summary>
	/// 英雄のレベルアップ演出
	/// </summary>
	private void ExecLevelUp()
	{
		if ( !m_level_up_play )
			return;

		bool	is_level_up_end;	// レベルアップが終了したか
		bool	is_level_up;		// レベルアップするか

		// CalcLevelUp updates the drawn level and fill in place by ref and reports through the two
		// out flags.
		UIResultLevel.CalcLevelUp( out is_level_up_end, out is_level_up,
			ref m_draw_lv, ref m_draw_exp_amount,
			m_tgt_lv, m_tgt_exp_amount, m_old_user_hero_data.level );

		m_hero_lv_gauge.fillAmount = m_draw_exp_amount;

		// Every step that reports a level-up restarts the tweeners and refreshes the comment and
		// level text, but m_oneshot_voice limits the voice to one play even across several levels.
		if ( is_level_up )
		{
			// レベルアップ文言の表示
			this.m_hero_lv_up_obj.SetActive( true );
			if( this.m_hero_lv_up_tweeners != null )
			{
				foreach ( UITweener tween in this.m_hero_lv_up_tweeners )
				{
					tween.ResetToBeginning();
					tween.PlayForward();
				}
			}

			// 英雄コメントの表示
			SvHeroData base_hero_data	= BaseDataManager.GetBaseData().heroList[m_old_user_hero_data.hero_id];
			this.m_hero_comment.text	= DataTableManager.GetText( base_hero_data.result_serif_id );

			// レベルアップ演出用のレベルテキスト更新。
			this.m_hero_lv_up.text		= Localization.Get( "RESULT_LV" ) + m_draw_lv;


			// ボイスは一度だけ再生
			if ( !m_oneshot_voice )
			{
				HeroUtil.PlayHeroVoice( m_old_user_hero_data.hero_id, HERO_VOICE_ID.RESULT_LV_UP );
				m_oneshot_voice = true;
			}
		}

		if ( is_level_up_end )
		{
			// Clearing the flag makes later Update calls return at once.
			m_level_up_play = false;
		}
	}

}

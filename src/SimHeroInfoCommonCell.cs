/*
 * Fills one skill-info cell with a coloured title, a coloured caption and a background frame
 * picked from the skill type. Most entry points look up the client skill record for its type, then
 * pass a skill id to private helpers that read the name and explanation from the server base data.
 * Variants differ in text colour, in a trait flag that forces the trait frame, or, for event hero
 * effects, in building text from HeroInfoSkillData instead of a skill id. All text goes through
 * ColorCode.GetTextColorCode.
 */
using UnityEngine;

/**
 * @file SimHeroInfoCommonCell.cs
 * @brief スキル情報のセル
 * @date 2016/09/12
*/
public class SimHeroInfoCommonCell : MonoBehaviour
{
	/// <summary>
	/// Sprite names used by SetBg. Both ACTIVE and ACTIVE_SELF map to the same active frame.
	/// </summary>
	const string PASSIVE_BG_NAME = "common_frame_17";
	const string ACTIVE_BG_NAME  = "common_frame_39";
	const string TOKUSEI_BG_NAME = "common_frame_55";
	const string EVENT_BG_NAME   = "common_frame_69";

	[SerializeField]
	private UILabel m_title;

	[SerializeField]
	private	UILabel m_caption;
	
	[SerializeField]
	private	UISprite m_bg;

	//------------------------------------------------------------------
    /** @brief  スキル情報をセットする
     *  @date   2016/09/12
    */
    //------------------------------------------------------------------
	public void SetSkillInfo( SkillOneData skill_one_data )
	{
		// The same id indexes the client table, for the type, and the server skill list, for the
		// text.
		int skill_id              = skill_one_data.skill_id;
		ClHeroSkillData skillData = DataTableManager.GetData<ClHeroSkillData>( skill_id );

		// タイトルをセット
		SetTitle( skill_id, ColorType.JackBlack );

		// 説明文セット
		SetCaption( skill_id, ColorType.JackBlack );

		// 背景をセット
		SetBg( skillData.skill_type, false );
	}

	/// <summary>
	/// Same as SetSkillInfo, except the trait frame is used whatever the skill type is.
	/// </summary>
	public void SetSkillInfoAsTokusei( SkillOneData skill_one_data )
	{
		int skill_id              = skill_one_data.skill_id;
		ClHeroSkillData skillData = DataTableManager.GetData<ClHeroSkillData>( skill_id );

		// タイトルをセット
		SetTitle( skill_id, ColorType.JackBlack );

		// 説明文セット
		SetCaption( skill_id, ColorType.JackBlack );

		// 背景をセット
		SetBg( skillData.skill_type, true );
	}

	//------------------------------------------------------------------
    /** @brief  覚醒スキル情報をセットする
     *  @date   2016/09/12
    */
    //------------------------------------------------------------------
	public void SetSkillInfoAsAwakeningSkill( SkillOneData skill_one_data, bool is_awoken )
	{
		int skill_id              = skill_one_data.skill_id;
		ClHeroSkillData skillData = DataTableManager.GetData<ClHeroSkillData>( skill_id );

		// The text is looked up by the record's key id rather than the incoming skill_id, while
		// skill_type still comes from the record found by skill_id.
		int real_skill_id = skillData.key.id;

		// 覚醒済み
		if( is_awoken )
		{
			// タイトルをセット
			SetTitle( real_skill_id, ColorType.JackBlack );

			// 説明文セット
			SetCaption( real_skill_id, ColorType.JackBlack );
		}
		// 未覚醒
		else
		{
			// タイトルをセット
			SetTitle( real_skill_id, ColorType.LessResource );

			// 説明文セット
			string open_level_str = Localization.Get( "HERO_INFO_SKILL_OPEN_LEVEL" );
			open_level_str = string.Format( open_level_str, skill_one_data.level );

			// An unawakened skill gets LessResource colouring on both the title and the caption.
			SetCaption( real_skill_id, ColorType.LessResource );
		}

		// 背景をセット
		SetBg( skillData.skill_type, false );
	}

	
	//------------------------------------------------------------------
	/** @brief  スキル情報をセットする
	 * @date	2016/12/28
	*/
	//------------------------------------------------------------------
	public void SetSkillInfo_HeroEffect( int hero_id, EventEffectTypeDef type )
	{
		// 有効なスキルだけ表示
		SvEventHeroEffectData effect_data = HeroUtil.GetCurrentHeroEffectData( hero_id, type );
		// With no current effect data for this hero and type, the cell is left exactly as it was.
		if( effect_data != null )
		{
			HeroInfoSkillData skill_data = null;

			// Each supported effect type maps to one HeroInfoSkillType. Any other type leaves
			// skill_data null, so nothing is set.
			if( type == EventEffectTypeDef.LEGEND_DROP_ADD_NUM )
			{
				skill_data = new HeroInfoSkillData( HeroInfoSkillType.SpLegendNum, hero_id, 1, 1, null, 1 );
			}
			else if( type == EventEffectTypeDef.LEGEND_DROP_ADD_RATE )
			{
				skill_data = new HeroInfoSkillData( HeroInfoSkillType.SpLegendRate, hero_id, 1, 1, null, 1 );
			}
			else if( type == EventEffectTypeDef.ITEM_DROP_ADD_NUM )
			{
				skill_data = new HeroInfoSkillData( HeroInfoSkillType.SpItemNum, hero_id, 1, 1, null, 1 );
			}
			else if( type == EventEffectTypeDef.ITEM_DROP_ADD_RATE )
			{
				skill_data = new HeroInfoSkillData( HeroInfoSkillType.SpItemRate, hero_id, 1, 1, null, 1 );
			}
			else if( type == EventEffectTypeDef.EXPERIENCE )
			{
				skill_data = new HeroInfoSkillData( HeroInfoSkillType.SpExp, hero_id, 1, 1, null, 1 );
			}
			else if( type == EventEffectTypeDef.PARAM )
			{
				skill_data = new HeroInfoSkillData( HeroInfoSkillType.SpParam, hero_id, 1, 1, null, 1 );
			}

			// The title and context come from the constructed HeroInfoSkillData, and the
			// background is forced to the event frame.
			if( skill_data != null )
			{
				// タイトルをセット
				SetTitle( skill_data.Title, ColorType.JackBlack );

				// 説明文セット
				SetCaption( skill_data.Context, ColorType.JackBlack );

				// 背景をセット
				SetBg( BTL_SKILL_TYPE.EVENT, false );
			}
		}
	}

	//------------------------------------------------------------------
	/** @brief  ジョブチェンジのスキル情報をセット
	 * @date	2017/02/24
	*/
	//------------------------------------------------------------------
	public void SetSkillInfoAsJobChange( SkillOneData skill_one_data )
	{
		// The job-change title is the skill name inserted into a localized format. The caption
		// uses the normal explanation in job-change colour.
		int skill_id              = skill_one_data.skill_id;
		ClHeroSkillData skillData = DataTableManager.GetData<ClHeroSkillData>( skill_id );

		// タイトルをセット
		SetTitleJobChange( skill_id, ColorType.JobChange );

		// 説明文セット
		SetCaption( skill_id, ColorType.JobChange );

		// 背景をセット
		SetBg( skillData.skill_type, false );
	}
	
	//------------------------------------------------------------------
    /** @brief  背景をセットする
     *  @date   2016/09/12
    */
    //------------------------------------------------------------------
	private void SetBg( BTL_SKILL_TYPE skill_type, bool is_tokusei )
	{
		// The trait flag is checked first and overrides every skill type.
		if( is_tokusei )
		{
			m_bg.spriteName = TOKUSEI_BG_NAME;
			return;
		}

		// パッシブスキル
		if( skill_type == BTL_SKILL_TYPE.PASSIVE )
		{
			m_bg.spriteName = PASSIVE_BG_NAME;
			return;
		}
		// 発動スキル
		if( skill_type == BTL_SKILL_TYPE.ACTIVE )
		{
			m_bg.spriteName = ACTIVE_BG_NAME;
			return;
		}
		// リーダースキル
		else if( skill_type == BTL_SKILL_TYPE.ACTIVE_SELF )
		{
			m_bg.spriteName = ACTIVE_BG_NAME;
			return;
		}
		// イベント効果
		if( skill_type == BTL_SKILL_TYPE.EVENT )
		{
			// A type that matches no branch leaves m_bg's current sprite untouched, so a reused
			// cell keeps its previous frame.
			m_bg.spriteName = EVENT_BG_NAME;
			return;
		}
	}

	//------------------------------------------------------------------
    /** @brief  タイトルをセットする
     *  @date   2016/09/12
    */
    //------------------------------------------------------------------
	private void SetTitle( string title, ColorType color_type )
	{
		m_title.text = ColorCode.GetTextColorCode( title, color_type );
	}
	
	//------------------------------------------------------------------
    /** @brief  スキルIDでスキルを解決してテキストをセットする
     *  @date   2016/09/12
    */
    //------------------------------------------------------------------
	private void SetTitle( int skill_id, ColorType color_type )
	{
		// The server skill list is indexed directly by skill id for the display name.
		SvHeroSkillData svSkillData = BaseDataManager.GetBaseData().heroSkillList[skill_id];

		m_title.text = ColorCode.GetTextColorCode( svSkillData.name, color_type );
	}

	//------------------------------------------------------------------
    /** @brief  ジョブチェンジのスキルテキストをセットします。
     * @date	2017/02/24
    */
    //------------------------------------------------------------------
	private void SetTitleJobChange( int skill_id, ColorType color_type )
	{
		SvHeroSkillData svSkillData = BaseDataManager.GetBaseData().heroSkillList[skill_id];

		// The skill name is passed as format argument 0 of the localized job-change string before
		// colouring.
		m_title.text = ColorCode.GetTextColorCode( string.Format( Localization.Get("SCOUT_INFO_JOB_CHANGE_SKILL"),svSkillData.name ), color_type );
	}

	//------------------------------------------------------------------
    /** @brief  スキルIDでスキルを解決して説明文をセット
     *  @date   2016/09/12
    */
    //------------------------------------------------------------------
	private void SetCaption( int skill_id, ColorType color_type )
	{
		// The caption is the server explanation text for this skill id.
		SvHeroSkillData svSkillData = BaseDataManager.GetBaseData().heroSkillList[ skill_id ];

		m_caption.text = ColorCode.GetTextColorCode( svSkillData.explanation, color_type );
	}

	//------------------------------------------------------------------
    /** @brief  説明文をセット
     *  @date   2016/09/12
    */
    //------------------------------------------------------------------
	private void SetCaption( string caption, ColorType color_type )
	{
		m_caption.text = ColorCode.GetTextColorCode( caption, color_type );
	}
}

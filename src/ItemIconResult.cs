/*
 * A quest-result variant that marks fixed drops and clear bonuses, shows a rare-drop effect on
 * request, and copies the icon texture into a shadow texture for ordinary items. Awake hides the
 * rare effect, so it appears only when SetRareEffect gets a rare reward.
 */
using UnityEngine;

// 報酬結果表示用
public class ItemIconResult : ItemIcon
{
	[SerializeField]
	private UITexture m_result_shadow = null;
	[SerializeField]
	private GameObject m_clear_bonus_obj = null;
	[SerializeField]
	protected GameObject m_fixed_drop_obj = null;//固定ドロップ
	[SerializeField]
	private GameObject m_rare_drop_effect_obj = null;//レアドロップエフェクトオブジェ

	#region properties.
	protected override void Awake()
	{
		base.Awake();

        //生成時に片方消す
		m_rare_drop_effect_obj.SetActive( false );
	}
	
	public override IconType IconType
	{
		get
		{
			return IconType.ItemRtsResult;
		}
    }   
	#endregion

	#region setter.
	
    /* アイテムとクエストの獲得物 */
    public override void SetItem( SvQuestRewardData item_data )
    {
        base.SetItem( item_data );
        SetQuestRewardType( item_data.bonus_status );
        // Hero-exchangeable, design-drawing and training rewards hide the shadow; all others copy
        // the freshly drawn main texture into it, so the shadow matches the icon.
        if( !ItemUtil.IsHeroExchangeableItem( item_data.reward_data.category ) &&
           !ItemUtil.IsShipDesignDrawing( item_data.reward_data.category ) &&
           !ItemUtil.IsTrainingItem( item_data.reward_data.category ) )
        {
            SetIconSprite();
            m_result_shadow.mainTexture = m_main_texture.mainTexture;
        }
        else
        {
            SetIconSprite();
            m_result_shadow.gameObject.SetActive( false );
        }
    }


	/* 結果画面のタイプを設定 */
	public void SetQuestRewardType( int quest_reward_type )
		{
			// Both markers are cleared first; a fixed reward is a fixed drop, both clear bonus types show the clear
			// bonus, any other value shows neither.
			m_fixed_drop_obj.SetActive( false );
			m_clear_bonus_obj.SetActive( false );

			if( quest_reward_type == GameDef.QUEST_REWARD_TYPE_FIXED )
			{
				m_fixed_drop_obj.SetActive( true );
			}
			else if( quest_reward_type == GameDef.QUEST_REWARD_TYPE_CLEAR_BONUS_FIRST )
			{
				m_clear_bonus_obj.SetActive( true );
			}
			else if( quest_reward_type == GameDef.QUEST_REWARD_TYPE_CLEAR_BONUS_NUM )
			{
				m_clear_bonus_obj.SetActive( true );
			}
		}

	public void SetRareEffect( SvQuestRewardData item_data )
	{
		// Only is_rare equal to 1 shows the effect; any other value hides it.
		if( item_data.reward_data.is_rare == 1 )
		{
			m_rare_drop_effect_obj.SetActive( true );
		}
		else
		{
			m_rare_drop_effect_obj.SetActive( false );
		}

	}
	#endregion
}

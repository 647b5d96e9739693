/*
 * A login-bonus variant of the item icon. After the base setup it stores the bonus and draws the
 * day title, the frame and title background for rare or normal slots, the animation for today's
 * slot, and a grey tint for slots already received on earlier days. A bonus with two or more
 * rewards shows the hybrid image and hides its counts, while a single reward draws its own sprite
 * and count. The icon's collider, if any, is switched off.
 */
using UnityEngine;

public class ItemIconLoginBonus : ItemIcon
{
	#region 定数
	public const string NORMAL_BG_SPRITE_NAME = "rarity_bg_01";
	public const string RARE_BG_SPRITE_NAME = "rarity_bg_02";
	public const string NORMAL_FRAME_SPRITE_NAME = "common_frame_01";
	public const string RARE_FRAME_SPRITE_NAME = "login_item_frame_rare";
	#endregion
	#region member variables.
	[SerializeField]
	private GameObject m_login_root;
	[SerializeField]
	private UILabel	m_login_title;
	[SerializeField]
	private UISprite m_login_title_bg;
	[SerializeField]
	private UISprite m_login_frame;
	[SerializeField]
	private UILabel m_login_num;
	[SerializeField]
	private GameObject m_login_anim_obj;

	private SvLoginBonus m_login_bonus_data;
	#endregion

	#region properties.
	public override IconType IconType
	{
		get
		{
			return IconType.ItemLoginBonus;
		}
	}
	#endregion

	#region setter.
	/* アイテムとログインボーナスデータを設定 */
	public override void SetItem( SvLoginBonus bonus, bool today, bool rare )
	{
		base.SetItem(bonus, today, rare);

		// データ設定
		m_login_bonus_data = bonus;

		// UI変更
		SetLoginBonus( today, rare );
	}
	#endregion

	#region setting method of UI(icon etc.)
	/* 毎月ログインボーナスの設定  */
	private void SetLoginBonus( bool is_today, bool is_rare )
	{
		// Two or more rewards cannot be shown by one image, so a fixed hybrid image is used.
		if( m_login_bonus_data.reward_list.Length >= 2 )
		{
			if( m_unit_type != null )
			{
				m_unit_type.gameObject.SetActive(false);
				m_unit_frame.gameObject.SetActive(false);
			}
			// 二つ以上は仕方ないので決め打ち
			string path = ITEM_ICON_TEX_PATH + ITEM_ICON_HYBRID + ".png";
			SetTexture( path );
			m_spr_category.gameObject.SetActive( false );
			m_login_num.gameObject.SetActive( false );
			if (m_animal_num != null)
			{
				// Resets the training star width with count and id 0, then hides that count label.
				SetTrainingItem(0, 0);
				m_animal_num.gameObject.SetActive( false );
			}
		}
		else
		{
			int num = m_login_bonus_data.reward_list[0].num;
			m_login_num.text = GetItemNum(num);
			// The sprite is drawn here because the base login setter does not call SetIconSprite.
			SetIconSprite();
			SetTrainingItem(num, m_login_bonus_data.reward_list[0].id);
		}

		m_login_title.text = string.Format( Localization.Get("LOGIN_BONUS_DAY_OF"), m_login_bonus_data.seq_no );
		SetLoginBonusItemFrame( is_rare );
		SetLoginBonusItemNameBG( is_rare );
		m_login_anim_obj.SetActive( is_today );
		// Only past received days turn grey; today's slot stays white even if received.
		SetLoginBonusReceived( m_login_bonus_data.is_received == 1 && !is_today );
		if( GetComponent<Collider>() != null )
		{
			GetComponent<Collider>().enabled = false;
		}
	}

	/* アニメーションの設定 */
	private void SetLoginBonusAnimation( bool active)
	{
		m_login_anim_obj.SetActive( active );
	}

	private void SetLoginBonusItemFrame( bool rare )
	{
		m_login_frame.spriteName = rare ? RARE_FRAME_SPRITE_NAME : NORMAL_FRAME_SPRITE_NAME;
	}

	private void SetLoginBonusItemNameBG( bool rare )
	{
		m_login_title_bg.spriteName = rare ? RARE_BG_SPRITE_NAME : NORMAL_BG_SPRITE_NAME;
	}

	/* スロットを獲得済みみたいにする  */
	private void SetLoginBonusReceived( bool received )
	{
		Color color = received ? Color.gray : Color.white;
		// Without includeInactive, only active child widgets are tinted.
		UIWidget[] widgets = m_login_root.GetComponentsInChildren<UIWidget>();
		foreach( var widget in widgets )
		{
			widget.color = color;
		}
	}
	#endregion
}

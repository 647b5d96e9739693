/*
 * Plays the compose result. SetDisplayWidgets selects the title for the Type, fills the plus-value
 * labels and hides the result panel. SetMaterialIcons takes the material icons, clones
 * m_move_effect per icon to fly it to base_pos, and fires m_effect_start_callback. Update waits
 * until every effect reports MoveFinished, then destroys the effects and all child icons, shows
 * the result and fires m_icon_moved_callback once. OK is ignored until then; after it, the button
 * callback runs, the object deactivates, and the finish callback runs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 合成の結果演出. 素材のアイコンをベースに飛ばし, 上がった値を出す. OKで閉じる.
/// </summary>
public class ComposeResult : MonoBehaviour
{
	public enum Type
	{
		Training,		// 修行
		GreatSuccess,	// 大成功
		Evolution,		// 加護
	}

	[SerializeField]
	private ComposeEffMoveIcon	m_move_effect;		// 素材の移動演出 (素材ごとに複製する)
	[SerializeField]
	private GameObject[]		m_type_title;		// Typeごとのタイトル
	[SerializeField]
	private GameObject			m_display_root;		// 結果表示
	[SerializeField]
	private UILabel				m_level_label;
	[SerializeField]
	private UILabel				m_slot_label;
	[SerializeField]
	private UILabel				m_levelcap_label;
	[SerializeField]
	private UILabel				m_rarity_label;
	[SerializeField]
	private UITweener			m_base_plate_flash;
	[SerializeField]
	public UIEventListener		m_ok_listener;

	public System.Action m_effect_start_callback;	// 演出開始
	public System.Action m_icon_moved_callback;		// 素材がベースに着いた
	public System.Action m_button_callback;			// 演出中のOK (スキップ)
	public System.Action m_finish_callback;			// 閉じた

	List<ComposeEffMoveIcon>	m_effects = new List<ComposeEffMoveIcon>();
	bool						m_icon_moved;

	void Awake()
	{
		m_ok_listener.onClick = OnClickOk;
	}

	/// <summary>
	/// 結果の値をセット.
	/// </summary>
	public void SetDisplayWidgets( int hero_id, Type type, int add_level, int add_slot, int add_levelcap, int add_rarity )
	{
		for( int i = 0; i < m_type_title.Length; i++ )
		{
			// The title index equals the enum value, so m_type_title must follow the order
			// Training, GreatSuccess, Evolution.
			m_type_title[ i ].SetActive( i == (int)type );
		}
		SetValue( m_level_label, add_level );
		SetValue( m_slot_label, add_slot );
		SetValue( m_levelcap_label, add_levelcap );
		SetValue( m_rarity_label, add_rarity );
		m_display_root.SetActive( false );
	}

	void SetValue( UILabel label, int value )
	{
		// A value of zero or less hides the label. For example, add_level 3 shows "+3", while
		// add_slot 0 hides the slot label.
		label.gameObject.SetActive( value > 0 );
		label.text = "+" + value;
	}

	/// <summary>
	/// 素材のアイコンをベースの位置へ飛ばす. アイコンは演出が引き取る.
	/// </summary>
	public void SetMaterialIcons( List<IconBase> icons, Vector3 base_pos )
	{
		// Resetting this makes Update wait again for the new set of effects.
		m_icon_moved = false;
		foreach( IconBase icon in icons )
		{
			icon.transform.parent = transform;
			ComposeEffMoveIcon effect = Instantiate( m_move_effect );
			effect.transform.parent = transform;
			effect.gameObject.SetActive( true );
			effect.Set( icon, icon.transform.position, base_pos );
			m_effects.Add( effect );
		}

		if( m_effect_start_callback != null )
		{
			m_effect_start_callback();
		}
	}

	void Update()
	{
		if( m_icon_moved )
		{
			return;
		}
		// With no icons, m_effects is empty, so the first Update passes this check and shows the
		// result at once.
		foreach( ComposeEffMoveIcon effect in m_effects )
		{
			if( !effect.MoveFinished )
			{
				return;
			}
		}

		m_icon_moved = true;
		foreach( ComposeEffMoveIcon effect in m_effects )
		{
			Destroy( effect.gameObject );
		}
		m_effects.Clear();
		// The true argument includes inactive icons. The icons were reparented here in
		// SetMaterialIcons, so this clears them all.
		foreach( IconBase icon in GetComponentsInChildren<IconBase>( true ) )
		{
			Destroy( icon.gameObject );
		}

		m_display_root.SetActive( true );
		if( m_icon_moved_callback != null )
		{
			m_icon_moved_callback();
		}
	}

	/// <summary>
	/// ベースの台を光らせる.
	/// </summary>
	public void FlashBasePlate()
	{
		m_base_plate_flash.ResetToBeginning();
		m_base_plate_flash.PlayForward();
	}

	void OnClickOk( GameObject go )
	{
		// 素材が着く前は受けつけない
		if( !m_icon_moved )
		{
			return;
		}
		if( m_button_callback != null )
		{
			m_button_callback();
		}
		gameObject.SetActive( false );
		if( m_finish_callback != null )
		{
			m_finish_callback();
		}
	}
}

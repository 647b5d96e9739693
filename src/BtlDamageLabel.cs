/*
 * Floating damage text for one battle object, taken from a pool. The manager first calls SetOwner
 * or SetObject to choose what the label follows. OnDamaged then picks a word or number label,
 * applies colours and scale from a per-type table, takes a small offset from a shared counter and
 * starts a 0.8 s timer. Exec counts that timer down, fades the text in its last 0.3 s, eases the
 * label upward above its target and, for critical types, pulses and shakes it.
 */
using UnityEngine;
using System;

/// <summary>
/// Gradient colours and a size factor for one label type. BtlDamageLabel reads the entry whose
/// index equals the type's int value.
/// </summary>
[System.Serializable]
public class DamageLabelData
{
	public Color top_col;
	public Color btm_col;

	public float scale;
}



public class BtlDamageLabel : BtlSpriteBase {

	private const float DISP_TIMER = 0.8f;
	private const float FADING_TIMER = 0.3f;

	public const int BIG_DAMAGE = 5000;

	private const float BASE_Z_POS = 2000.0f;
	public const int BASE_DEPTH = 7;

	private const float TARGET_SHIFT_Y = 5.0f;



	public int m_index;

	/// <summary>
	/// m_label and m_fading each hold two entries indexed by DAMAGE_LABEL_MOJI. Only the entry
	/// chosen in OnDamaged is shown, scaled and faded.
	/// </summary>
	public UILabel[] m_label;
	public DamageLabelData[] m_damage_data;

	public GameObject m_critical_obj;


	public Vector3 m_scale_vec;
	public float m_scale;
	public float m_scale_speed;
	public float m_scale_speed_brake;
	public float m_base_scale;
	public float m_start_scale;
	public float m_scale_rate;
	public float m_base_scale_speed;
	public int m_count;
	public int m_start_count;
	public float m_yure_pow;
	public Vector3 m_yure_pos;

	public UIWidget m_widget;
	public UIWidget m_widget_bg;

	private BtlObject m_owner;
	private GameObject m_owner_objct;

	private float m_timer;

	private Vector3 m_offset_pos;
	private float m_pos_y;

	private DAMAGE_LABEL_MOJI moji_type;


	// ダメージを乗算して生成した強いダメージか判断するよう
	// 攻撃系のダメージでのみ影響がでるようにする
	private DAMAGE_LABEL_TYPE m_label_type;



	Drama.LinearColor[] m_fading = new Drama.LinearColor[2];
		


	void Awake()
	{
		this.m_timer = 0.0f;
		// Both labels start hidden and each gets its own fader bound to it. The whole object is
		// then disabled, which is how the manager sees it as free.
		for ( int i=0; i<2; ++i ){
			this.m_label[i].gameObject.SetActive(false);
			this.m_fading[i] = new Drama.LinearColor();
			this.m_fading[i].AddItem( m_label[i] );
		}
		this.gameObject.SetActive(false);
	}


	public void SetOwner( BtlObject owner )
	{
		this.m_owner = owner;
		this.m_owner_objct = null;
		this.transform.localScale = Vector3.one;

		for ( int i=0; i<2; ++i ){
			if( this.m_owner is ShipObject ){
				this.m_label[i].gradientBottom = Color.red;

			}
			this.m_label[i].text = string.Empty;
		}
	}

	public void SetObject( GameObject obj )
	{
		this.m_owner = null;
		this.m_owner_objct = obj;
		for ( int i=0; i<2; ++i ){
			this.m_label[i].text = string.Empty;
			this.m_label[i].transform.localPosition = Vector3.zero;
		}
		// Labels that follow a plain GameObject are drawn at half size, while SetOwner resets the
		// scale to 1.
		this.transform.localScale = Vector3.one * 0.5f;
	}

	void OnDestroy()
	{
	}


	public override void Exec(){

		if( this.m_timer > 0.0f ){

			// The fader is only updated once the timer is at or below 0.3 s, so the text stays
			// untouched for the first 0.5 s of its 0.8 s life.
			if( this.m_timer <= FADING_TIMER ){
				this.m_fading[(int)this.moji_type].Update();
			}

							
			this.m_timer -= Time.deltaTime;


			// This floors the timer at zero, so the equality test below fires once, hiding the
			// label and freeing it for reuse.
			this.m_timer = Mathf.Clamp( this.m_timer, 0.0f, this.m_timer );

			if( this.m_timer == 0.0f ){
				this.m_label[(int)this.moji_type].text = string.Empty;
				this.gameObject.SetActive(false);
			}
		}


		if( this.m_owner != null ){
			// Critical labels do not follow a BtlObject owner each frame. OnDamaged places them
			// once, and afterwards only their scale and shake change.
			if(
			this.m_label_type != DAMAGE_LABEL_TYPE.CRITICAL_ATTACK &&
			this.m_label_type != DAMAGE_LABEL_TYPE.CRITICAL_DEFENSE &&
			this.m_label_type != DAMAGE_LABEL_TYPE.CRITICAL_BIG_ATTACK &&
			this.m_label_type != DAMAGE_LABEL_TYPE.CRITICAL_BIG_DEFENSE ) {
				Vector3 pos = this.m_owner.GetPosition() + this.m_offset_pos;
				// Moves 40% of the remaining gap to TARGET_SHIFT_Y each frame: from 0 it goes 2.0, 3.2,
				// 3.92, easing the label up above the owner.
				this.m_pos_y += ( TARGET_SHIFT_Y - this.m_pos_y ) * 0.4f;
				pos.y += this.m_pos_y;
				this.transform.position = pos;
			}
		}
		if( this.m_owner_objct != null ){
			Vector3 pos = this.m_owner_objct.transform.position + this.m_offset_pos;
			this.m_pos_y += ( TARGET_SHIFT_Y - this.m_pos_y ) * 0.4f;
			pos.y += this.m_pos_y;
			this.transform.position = pos;
		}

		if(
			this.m_label_type == DAMAGE_LABEL_TYPE.CRITICAL_ATTACK ||
			this.m_label_type == DAMAGE_LABEL_TYPE.CRITICAL_DEFENSE ||
			this.m_label_type == DAMAGE_LABEL_TYPE.CRITICAL_BIG_ATTACK ||
			this.m_label_type == DAMAGE_LABEL_TYPE.CRITICAL_BIG_DEFENSE ) {

			// Each frame adds the speed, decays the speed by the brake factor, then pulls the
			// scale toward m_base_scale by m_scale_rate. For example, with scale 1, speed 0.5,
			// brake 0.5, base 1 and rate 0.2, the scale goes to 1.5, then to 1.4, and the speed
			// drops to 0.25.
			this.m_scale += this.m_scale_speed;
			this.m_scale_speed *= this.m_scale_speed_brake;
			this.m_scale += ( this.m_base_scale - this.m_scale ) * this.m_scale_rate;
			
			this.m_scale_vec.x = this.m_scale;
			this.m_scale_vec.y = this.m_scale;
			this.m_scale_vec.z = this.m_scale;

			this.m_label[(int)moji_type].gameObject.transform.localScale = this.m_scale_vec * this.m_damage_data[(int)this.m_label_type].scale;

			// Each pooled label gets its own z from its index, so index 3 gives 2006.
			this.m_yure_pos.z = BASE_Z_POS + ( ( this.m_index ) * 2.0f );


			// The shake counter only advances while the battle stop mode is NO_STOP, so the shake
			// freezes in place during a stop.
			if( BtlMain.GetBtlMain().m_stop_mode == STOP_MODE.NO_STOP ){
				// m_count % 4 cycles the offset through the four diagonal corners. The amplitude
				// is m_count times m_yure_pow times the type's scale, so it shrinks as m_count
				// counts down from m_start_count.
				switch( ( this.m_count ) % 4 ){
				case 0:
					this.m_yure_pos.x = this.m_count * this.m_yure_pow * this.m_damage_data[(int)this.m_label_type].scale;
					this.m_yure_pos.y = this.m_count * this.m_yure_pow * this.m_damage_data[(int)this.m_label_type].scale;
					break;
				case 1:
					this.m_yure_pos.x = this.m_count * this.m_yure_pow * this.m_damage_data[(int)this.m_label_type].scale;
					this.m_yure_pos.y = -this.m_count * this.m_yure_pow * this.m_damage_data[(int)this.m_label_type].scale;
					break;
				case 2:
					this.m_yure_pos.x = -this.m_count * this.m_yure_pow * this.m_damage_data[(int)this.m_label_type].scale;
					this.m_yure_pos.y = this.m_count * this.m_yure_pow * this.m_damage_data[(int)this.m_label_type].scale;
					break;
				case 3:
					this.m_yure_pos.x = -this.m_count * this.m_yure_pow * this.m_damage_data[(int)this.m_label_type].scale;
					this.m_yure_pos.y = -this.m_count * this.m_yure_pow * this.m_damage_data[(int)this.m_label_type].scale;
					break;
				}
				this.m_count--;
			}


			this.m_label[(int)moji_type].gameObject.transform.localPosition = this.m_yure_pos;
		}
	}


	public void OnDamaged( float damage, DAMAGE_LABEL_TYPE label_type, float off_y)
	{
		this.m_label_type = label_type;

		// The fraction is truncated, so 0.9 damage becomes 0 and is skipped unless the type is
		// MISS or INVALID. A GUTS label with zero damage is skipped as well.
		int damage_i = (int)damage;

		if( damage_i == 0 && label_type != DAMAGE_LABEL_TYPE.MISS && label_type != DAMAGE_LABEL_TYPE.INVALID ){
			return;
		}

		this.gameObject.SetActive(true);


		if( label_type == DAMAGE_LABEL_TYPE.INVALID ){
			this.moji_type = DAMAGE_LABEL_MOJI.MOJI;
			this.m_label[(int)DAMAGE_LABEL_MOJI.MOJI].gameObject.SetActive(true);
			this.m_label[(int)DAMAGE_LABEL_MOJI.NUMBER].gameObject.SetActive(false);
			this.m_label[(int)moji_type].text = Localization.Get( "BTL_DAMAGE_INVALID" );
		}else if( label_type == DAMAGE_LABEL_TYPE.MISS ){
			this.moji_type = DAMAGE_LABEL_MOJI.MOJI;
			this.m_label[(int)DAMAGE_LABEL_MOJI.MOJI].gameObject.SetActive(true);
			this.m_label[(int)DAMAGE_LABEL_MOJI.NUMBER].gameObject.SetActive(false);
			this.m_label[(int)moji_type].text = Localization.Get( "BTL_DAMAGE_MISS" );
		}else if( label_type == DAMAGE_LABEL_TYPE.GUTS ){
			this.moji_type = DAMAGE_LABEL_MOJI.MOJI;
			this.m_label[(int)DAMAGE_LABEL_MOJI.MOJI].gameObject.SetActive(true);
			this.m_label[(int)DAMAGE_LABEL_MOJI.NUMBER].gameObject.SetActive(false);
			this.m_label[(int)moji_type].text = Localization.Get( "BTL_DAMAGE_GUTS" );
		}else{

			this.moji_type = DAMAGE_LABEL_MOJI.NUMBER;
			this.m_label[(int)DAMAGE_LABEL_MOJI.MOJI].gameObject.SetActive(false);
			this.m_label[(int)DAMAGE_LABEL_MOJI.NUMBER].gameObject.SetActive(true);
			this.m_label[(int)moji_type].text = GetDamageString( damage_i );
		}


		if(
			label_type == DAMAGE_LABEL_TYPE.CRITICAL_ATTACK ||
			label_type == DAMAGE_LABEL_TYPE.CRITICAL_DEFENSE ||
			label_type == DAMAGE_LABEL_TYPE.CRITICAL_BIG_ATTACK ||
			label_type == DAMAGE_LABEL_TYPE.CRITICAL_BIG_DEFENSE
		){
			// Restarts the pulse speed, the starting scale and the shake count for this hit.
			this.m_scale_speed = this.m_base_scale_speed;
			this.m_scale_vec.x = this.m_start_scale;
			this.m_scale_vec.y = this.m_start_scale;
			this.m_scale_vec.z = this.m_start_scale;
			this.m_label[(int)moji_type].gameObject.transform.localScale = this.m_scale_vec * this.m_damage_data[(int)this.m_label_type].scale;
			this.m_count = this.m_start_count;

			if( this.m_owner != null ){
				this.transform.position = this.m_owner.GetPosition() + this.m_offset_pos;
			}


			this.m_critical_obj.SetActive(true);
		}else{
			this.m_critical_obj.SetActive(false);
		}


		this.m_timer = DISP_TIMER;
		this.m_label[(int)moji_type].color = Color.white;
		this.m_fading[(int)moji_type].from = Color.white;
		this.m_fading[(int)moji_type].to = Color.clear;
		this.m_fading[(int)moji_type].Start( FADING_TIMER );

		// This runs after the critical setup, so the scale is reset to the table value here. For
		// critical types, the next Exec replaces it with the animated scale.
		this.SetDamageData( label_type );

		this.CalcBillboard();

		int cnt = 0;

		// In test mode the counter stays at 0, so every label gets x offset -1 and y offset off_y.
		if( TestDefine.TEST_MODE == false){
			cnt = BtlMain.GetBtlMain().m_sprite_manager.m_bdlm.IncreaseDmgLblCnt();
		}

		float off_x = (cnt % 2) + off_y;
		float off_y2 = (cnt % 3) - 1.0f;


		// The names are crossed here: off_y2 goes to x and off_x goes to y. With cnt 5, x is 5 % 3
		// - 1 = 1 and y is 5 % 2 + off_y = 1 + off_y, so successive labels spread over three
		// columns and two rows.
		this.m_offset_pos.x = off_y2;
		this.m_offset_pos.y = off_x;
		this.m_offset_pos.z = 0.0f;

		// Restarts the upward ease in Exec from zero for this hit.
		this.m_pos_y = 0.0f;
	}


	private string GetDamageString( int damage_i )
	{
		int damage_temp = damage_i;

		// Only the magnitude is shown, so -120 is displayed as "120".
		if( damage_temp < 0 ){
			damage_temp *= -1;
		}

		return damage_temp.ToString();
	}

	private void SetDamageData( DAMAGE_LABEL_TYPE label_type )
	{
		// m_damage_data needs an entry for every label type passed in, or this index throws.
		this.m_label[(int)moji_type].gradientTop = this.m_damage_data[ (int)label_type ].top_col;
		this.m_label[(int)moji_type].gradientBottom = this.m_damage_data[ (int)label_type ].btm_col;
	
			this.m_label[(int)moji_type].gameObject.transform.localScale = (
			Vector3.one *
			this.m_damage_data[ (int)label_type ].scale );
	}
}

/*
 * Drives a monster's weapon through two flags. SetAttackMonsterWeapon calls SetReady when its
 * weapon id matches and SetStop otherwise. While stopped, ExecAttack does nothing. With the
 * one-shot flag set, it fires through the base class at once; otherwise, once the base reports
 * ready, it asks the owning Monster to get ready to attack. SetAttacked clears the one-shot flag,
 * so another SetReady is needed before the next immediate shot.
 */
using UnityEngine;

public class ShipObjectWeaponMonster : ShipObjectWeapon
{
	bool		m_stop;
	bool		m_oneshot_ok;

	/*
	 * 初期化.
	 */
	public override void Init(int ship_idx)
	{
		base.Init(ship_idx);

		m_stop = false;
		m_oneshot_ok = false;
	}

	//攻撃の一時停止
	public void SetStop()
	{
        m_stop = true;
		m_oneshot_ok = false;
	}

	//攻撃開始
	public void SetReady( int atk_wait_time )
	{
        m_stop = false;
		m_oneshot_ok = true;
		// The wait arrives as a frame count at the table frame rate and is stored in seconds in
		// the inherited attack timer.
		m_attack_timer = BtlFunc.ChangeFrame2Sec(atk_wait_time, BtlDef.EXCEL_FRAME_RATE);
	}
    //攻撃を実行
	public override void ExecAttack()
    {
        if (m_stop == true) { return; }

		//攻撃要求がきたらすぐや始するタイプ（ラグナディアの足とか）
		if (m_oneshot_ok)
        {
			base.ExecAttack();

		//通常のタイプ（魚とか）
        } else if(IsAttackReadyOK()){
			Monster monster = (Monster)m_ship_obj.m_owner;
			if(monster!=null){
                monster.SetAttackReady();
            }
        }
    }
	//攻撃モーション開始
	public override void SetAttackMotion()
	{
		Monster monster = (Monster)m_ship_obj.m_owner;
		if(monster!=null && this.m_wepn_data.atk_motion!=string.Empty){
			monster.ChangeMotion( m_wepn_data.atk_motion, true );
			monster.SetNextMotion( "idle", true );
		}
	}

	/*
	 * モンスターの武器設定.
	 */
	public void SetAttackMonsterWeapon( int weapon_id, int atk_wait_time )
	{
		//武器のIDが一致していたら攻撃開始させる
		if ( m_weapon_id == weapon_id ) {
			SetReady( atk_wait_time );

		//一致してなかったら攻撃せずに待機する
		}else{
			SetStop();
		}
	}

	/*
	 * 攻撃された処理.
	 */
	public override void SetAttacked(float atk_rot_y)
	{
		base.SetAttacked(atk_rot_y);
		
		//攻撃要求がきたらすぐや始するタイプ（ラグナディアの足とか）の場合は
		//再起動を管理者に任せる
		m_oneshot_ok = false;
	}
	
	/*
	 * モーションの残り時間を取得.
	 */
	public override float GetMotionTimer()
	{
		Monster monster = (Monster)m_ship_obj.m_owner;
		if(monster!=null){
			return monster.GetMotionTimer();
		}

		return 0.0f;
	}

	protected override int GetWeaponRotationFrameTime()
	{
		return (20);
	}
}

/*
 * Shows the battle stars won and animates stars flying to their slots. Init hides the stars,
 * resets the moving stars and subscribes OnHpChanged to the battle's HP event, which OnDestroy
 * removes again. When enemy HP changes, each newly earned star state is counted once. In PvP
 * battles that are not gacha arena battles, a moving star also flies from its start point to the
 * next slot, with a message. Exec moves the stars each frame and reveals the matching slot star
 * once its animation stops. In gacha arena battles, the stars show past round results instead.
 */
using System;
using UnityEngine;

/// <summary>
/// 移動する☆.
/// </summary>
[Serializable]
public class MovingStar {
	public Animation anim;
	public Vector3 speed;
}


/// <summary>
/// 戦場メダル管理.
/// </summary>
public class UIWarMedal : BtlUIComponent {

	/// <summary>
	/// Flight time in seconds. Speed is distance divided by this value, so a star covers its gap in
	/// one second of battle frame time.
	/// </summary>
	const float	MOVING_STAR_TIME	= 1.0f;

	/// <summary>
	/// 星が入手したことを通達するアニメーション
	/// </summary>
	public Animation star_get_anim;

	/// <summary>
	/// 戦場メダルの表示.
	/// </summary>
	public UISprite[] stars;
	/// <summary>
	/// 戦場メダルの表示.
	/// </summary>
	public UISprite[] stars_bg;

	public	MovingStar[]	moving_stars;

	public GameObject[] start_star_obj;

	/// <summary>
	/// Bits of star states not yet earned; starts at MAX and loses each bit once it is earned.
	/// </summary>
	STAR_GET_STATE unreachedStar;
	int		m_get_count;

	public UILabel destroy_label;

	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Init()
	{
		unreachedStar = STAR_GET_STATE.MAX;
		m_get_count = 0;

		// 星を非表示にする.
		foreach ( UISprite sprite in stars ) {
			if ( sprite != null ) {
				sprite.enabled = false;
			}
		}

		// 星の移動アニメを非表示にする
		for( int i = 0; i< moving_stars.Length; i++)
		{
			moving_stars[ i ].anim.gameObject.SetActive( false );
			moving_stars[ i ].speed = Vector3.zero;
		}

		BtlMain.GetBtlMain().m_game_param.eventHPChanged += OnHpChanged;

		// Outside PvP and gacha arena battles, the start stars are hidden.
		if(!BtlMain.GetBtlMain().IsPvPBattle() && !BtlMain.GetBtlMain().IsGABattle()) {
			//クエストでは獲得した星を表示しない
			for( int i = 0; i< start_star_obj.Length; i++) {
				start_star_obj[ i ].SetActive(false);
			}
		}

		//ガチャアリーナ
		if( BtlMain.GetBtlMain().IsGABattle() ) {
			SetGAMedal();
		}
	}

	/// <summary>
	/// ガチャアリーナの場合星の表示を戻す
	/// </summary>
	void SetGAMedal() {
		foreach ( UISprite sprite in stars_bg ) {
			sprite.spriteName = "icon_rank_arena_none";
		}

		for(int i = 0; i < stars.Length; i++) {
            // Replays hide every star and its background.
            if (GameWork.s_btl_start_data.replay) {
                //リプレイはまだ見せない
                stars_bg[i].enabled = false;
                stars[i].enabled = false;
            } else if( i < GameWork.s_btl_start_data.round ) {
				stars[i].enabled = true;
				// Only rounds below round are shown. A ga_win of 1 shows a win and 0 shows a loss;
				// any other value keeps the current sprite.
				if( GameWork.s_btl_start_data.ga_win[i] == 1) {
					stars[i].spriteName = "icon_rank_arena";
				} else if( GameWork.s_btl_start_data.ga_win[i] == 0) {
					stars[i].spriteName = "icon_rank_arena_lose";
				}
			}
		}
	}

	void OnDestroy() {
		//イベント通知
		BtlMain.GetBtlMain().m_game_param.eventHPChanged -= OnHpChanged;
	}

	/// <summary>
	/// 毎フレームの処理.
	/// </summary>
	public override void Exec()
	{
		// 星の移動
		ExecMovingStar();
	}

	void OnHpChanged( PLAYER_TYPE type )
	{
		// 敵のやつだけ見る
		if ( type != PLAYER_TYPE.ENEMY ) {
			return;
		}

		// 星獲得状態を見る
		STAR_GET_STATE state = BtlMain.GetBtlMain().m_game_param.m_star_get_state;
		// Keeps only the bits that are both reported now and not yet taken, so a state already
		// earned is ignored on later HP changes.
		STAR_GET_STATE get_state = unreachedStar & state;
		if ( get_state == 0 ) {
			// まだ星は獲得していない
			return;
		}

		// 獲得区分を除外する
		unreachedStar = unreachedStar & (~get_state);

		// 獲得区分をもとにやる
		//星表示関係
		Array states = Enum.GetValues( typeof (STAR_GET_STATE) );
		foreach ( STAR_GET_STATE now in states ) {
			if ( now == STAR_GET_STATE.NONE || now == STAR_GET_STATE.MAX ) {
				continue;
			}

			// 今のステートを獲得している...
			if ( ( ( (int) get_state ) & ( (int) now ) ) > 0 ) {
				// 獲得したので表示がしてみる！
				if ( now == STAR_GET_STATE.GET_FLAG ) {
					// If one event brings two states, m_get_count rises twice, for example from 0
					// to 2, and stars 0 and 1 are both sent.
					m_get_count ++;
				} else if ( now == STAR_GET_STATE.HP_HALF ) {
					m_get_count ++;
				} else if ( now == STAR_GET_STATE.HP_FULL ) {
					m_get_count ++;
				}

				if ( BtlMain.GetBtlMain().IsPvPBattle() && !BtlMain.GetBtlMain().IsGABattle() ) {
					//PVPは星が出るアニメーション有り。
					SetMovingStar( now , m_get_count-1 , m_get_count-1 );
					star_get_anim.gameObject.SetActive( true );
					star_get_anim.Stop();
					star_get_anim.Play();
					if(now == STAR_GET_STATE.HP_FULL) {
						string st = Localization.Get("BTL_PVP_DESTROY_RATIO");
						st = st.Replace("{0}","100");
						destroy_label.text = st;
					}
					else if(now == STAR_GET_STATE.GET_FLAG) {
						destroy_label.text =  Localization.Get("BTL_PVP_DESTROY_MOTHER");
					} else if(now == STAR_GET_STATE.HP_HALF) {
						string st = Localization.Get("BTL_PVP_DESTROY_RATIO");
						st = st.Replace("{0}","50");
						destroy_label.text = st;
					}

				}
			}
		}
	}

	/// <summary>
	/// PVPで獲得した星が表示される場所に奪取した星を移動させているときは非表示にしておく。(アニメの最後に表示する)
	/// </summary>
	/// <param name="state"></param>
	void SetStarDisable( STAR_GET_STATE state ) {

		if ( state == STAR_GET_STATE.HP_HALF ) {
			start_star_obj[0].SetActive(false);
		}
		else if ( state == STAR_GET_STATE.HP_FULL ) {
			start_star_obj[1].SetActive(false);
		}
	}

	/******
	 * 以下最低限必要なだけの 星を移動させる処理...!
	 *****/

	public void SetMovingStar( STAR_GET_STATE state , int star_idx , int goal_star_idx ) {
		//目的地点になる星のある場所を出す
		Vector3 goal_position = stars[goal_star_idx].gameObject.transform.position;

		Vector3 start_position = GetMovingStarStartPosition( state );

		// Example: a goal 2 units to the right of the start gives a speed.x of 2 per second.
		float stage_dist_x = goal_position.x - start_position.x;
		float stage_dist_y = goal_position.y - start_position.y;
		float per_x = stage_dist_x / MOVING_STAR_TIME;
		float per_y = stage_dist_y / MOVING_STAR_TIME;

		Vector3 speed = Vector3.zero;
		speed.x = per_x;
		speed.y = per_y;

		moving_stars[ star_idx ].speed = speed;
		moving_stars[ star_idx ].anim.gameObject.SetActive( true );
		
		// 再生開始オブジェクトを始点に戻す
		moving_stars[ star_idx ].anim.gameObject.transform.position = start_position;
		// The star is placed back at the start before Play, so a reused star always begins its
		// flight from its source.
		moving_stars[ star_idx ].anim.Stop();
		moving_stars[ star_idx ].anim.Play();
	}

	/// <summary>
	/// 移動する星を動かす!
	/// </summary>
	private void ExecMovingStar() {

		for ( int i = 0; i < moving_stars.Length; ++i ) {
			//使ってるorアニメーション終わったら通常の状態にもどす。
			if( moving_stars[ i ].anim.gameObject.activeSelf == true ) {
				Vector3 cur_pos = moving_stars[ i ].anim.gameObject.transform.position;
				// The star moves by battle frame time until its animation stops, not until it
				// reaches the goal.
				Vector3 new_pos = cur_pos + moving_stars[ i ].speed * BtlFunc.GetFrameTime( false );
				moving_stars[ i ].anim.gameObject.transform.position = new_pos;

				if( moving_stars[ i ].anim.isPlaying == false ) {
					moving_stars[ i ].anim.gameObject.SetActive( false );

					//星をPVPの星のいちに出す
					if( stars[ i ].enabled == false) {
						stars[ i ].enabled = true;
					}
				}
			}
		}
	}


	 Vector3 GetMovingStarStartPosition( STAR_GET_STATE state ) {

		//スタートは星の場所から。
		if ( state == STAR_GET_STATE.HP_HALF ) {
			return start_star_obj[0].transform.position;
		} else if ( state == STAR_GET_STATE.HP_FULL ) {
			return start_star_obj[1].transform.position;
		} else if ( state == STAR_GET_STATE.GET_FLAG ) {
			// 母艦を取った場合は 敵の母艦から飛んでいかせる
			Ship s = BtlMain.GetBtlMain().GetMotherShip(AD_TYPE.DEFENSE);
			// The mothership's world position is projected to screen, then converted to world
			// coordinates of the UI camera, and z is flattened.
			Vector3 pos = BtlMain.GetBtlMain().m_btl_camera.m_camera.WorldToScreenPoint(s.GetShipPosition());
			Vector3 input = UICamera.currentCamera.ScreenToWorldPoint( pos );
			input.z = 0;
			return input;
		}

		// States other than the three handled above start at the world origin.
		return Vector3.zero;
	}
}

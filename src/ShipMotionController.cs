/*
 * Drives a ship's legacy Animation component from a row of motion table data. Load finds the
 * owning Ship, the Animation on its model node and the ShipMotionData. Init then clears state,
 * hooks the ship's move-start and stop events to the MOVE and IDLE motions, and starts IDLE.
 * Playing a motion records its name in m_motion_id and may queue a follow-up in m_next_motion_id.
 * When Exec finds nothing playing, it starts the queued motion with a cross-fade. Per-name
 * settings from GetMotionHandleData, when a derived class returns them, take precedence over the
 * table.
 */
using UnityEngine;

public class ShipMotionController:MonoBehaviour
{
    protected Ship             m_owner;
    [SerializeField]
    protected ShipMotionData   m_motion_data;
    [SerializeField]
    protected string           m_motion_id;
    [SerializeField]
    protected string           m_next_motion_id;
	[SerializeField]
	protected bool             m_cross_fade;
    
    public Animation ShipAnimation{ get; protected set; }

    //---------------------------------------
    public virtual void Load( int ship_motion_id )
    {
        m_owner = GetComponent<Ship>();
        ShipAnimation = m_owner.GetMdlNode().GetComponent<Animation>();
        
        m_motion_data = DataTableManager.GetData<ShipMotionData>( ship_motion_id );
    }

    public virtual void Init()
    {
        m_motion_id = null;
        m_next_motion_id = null;
		m_cross_fade = false;

        // The handlers are added on each Init call and not removed here. Each one only exists if
        // the table has a name for that motion type.
        if( HasMotion(BTL_SHIP_MOTION_TYPE.MOVE) ){
            m_owner.eventMoveStart += (pos) => {
                PlayMotion( BTL_SHIP_MOTION_TYPE.MOVE );
            };
        }
        
        if( HasMotion(BTL_SHIP_MOTION_TYPE.IDLE) ){
            m_owner.eventStoped += () => {
                PlayMotion( BTL_SHIP_MOTION_TYPE.IDLE );
            };   
			// Starts idle at once, so the ship animates before any stop event fires.
			PlayMotion( BTL_SHIP_MOTION_TYPE.IDLE );
        }
    }
    
    public virtual void Exec()
    {
        // A looping clip keeps isPlaying true, so a queued motion is only taken once a non-looping
        // clip has finished.
        if ( IsPlayAnimation() == false ) {
            // If the queued name equals the current one, it stays queued rather than restarting.
            if ( !string.IsNullOrEmpty( m_next_motion_id ) && ( m_motion_id != m_next_motion_id ) ) {
                ChangeMotion( m_next_motion_id, true );
                m_next_motion_id = null;
            }
        }
    }

    public virtual void PlayMotion( BTL_SHIP_MOTION_TYPE motion_type, bool cross_fade = true )
    {
        if( m_motion_data == null ){
            return;
        }

        // Indexed by the enum value with no length check, unlike HasMotion. Callers should confirm
        // the type exists first.
        ShipMotionOneData one = m_motion_data.motion_one[(int)motion_type];
        ChangeMotion( one.name, cross_fade );

        if( string.IsNullOrEmpty(one.next_motion) == false ){
            SetNextMotion( one.next_motion, true );
        }
    }
    
    public virtual void PlayMotion( string motion_name, bool cross_fade = true )
    {
        // 派生クラスのモーション設定にあればそれで再生する (なければモーションデータから)
        MotionControllData[] handle_datas = GetMotionHandleData();
        if( handle_datas != null ){
            foreach( MotionControllData data in handle_datas ){
                if( data.animation_key == motion_name ){
                    ChangeMotion( motion_name, cross_fade );
                    // Wrap mode is set only if the clip exists; ChangeMotion has already warned
                    // otherwise.
                    if( ShipAnimation.GetClip( motion_name ) != null ){
                        ShipAnimation[motion_name].wrapMode = data.animation_loop ? WrapMode.Loop : WrapMode.Once;
                    }
                    if( data.end_ret_idle ){
                        // 戻るモーションを最初から再生させる
                        if( data.replanish_ret_animation && ShipAnimation.GetClip( data.ret_animation_key ) != null ){
                            ShipAnimation.Rewind( data.ret_animation_key );
                        }
                        SetNextMotion( data.ret_animation_key, true );
                    }
                    // A match in the derived settings ends the call; the table data is not
                    // consulted.
                    return;
                }
            }
        }

        if( m_motion_data == null ){
            return;
        }

        // Only the first table entry with this name is played.
        foreach( ShipMotionOneData one in m_motion_data.motion_one ){
            if( one.name == motion_name ){
                ChangeMotion( motion_name, cross_fade );
                
                if( string.IsNullOrEmpty( one.next_motion ) == false ){
                    SetNextMotion( one.next_motion, true );
                }
                break;
            }
        }
    }

    public virtual float GetMotionTimer()
    {
        // Returns the playback time in seconds of the current clip. Returns 0 when no motion was
        // set or nothing is playing.
        if( string.IsNullOrEmpty(m_motion_id) ){
            return 0f;
        }

        if( IsPlayAnimation() ){
            AnimationState state = ShipAnimation[m_motion_id];
            if( state ){
                return state.time;
            } else {
                BtlFunc.DEBUG_WARNING( string.Format("指定モーションが船に設定されていません. PL_IDX:{0} SHIP_IDX:{1} MOTION_NAME:{2}", m_owner.m_pl_idx, m_owner.m_index, m_motion_id) );
                BtlFunc.DEBUG_BREAK();
            }
        }

        return 0f;
    }

    public virtual bool HasMotion( BTL_SHIP_MOTION_TYPE motion_type )
    {
        int motion_index = (int)motion_type;
        // Guards against missing data and enum values beyond the table length.
        if( m_motion_data == null || (m_motion_data.motion_one.Length <= motion_index) ){
            return false;
        }

        ShipMotionOneData one = m_motion_data.motion_one[(int)motion_type];
        return string.IsNullOrEmpty( one.name ) == false;
    }

    public virtual bool HasMotion( string motion_name )
    {
        // Unlike the enum overload, this assumes m_motion_data was found in Load.
        foreach( ShipMotionOneData one in m_motion_data.motion_one ){
            if( one.name == motion_name ){
                return true;
            }
        }

        return false;
    }

    public virtual bool IsIgnoreTimeScaleMotion( string motion_name )
    {
        foreach( ShipMotionOneData one in m_motion_data.motion_one ){
            if( one.name == motion_name ){
                // The flag is stored as an int, and only 1 counts as true.
                return one.ignore_time_scale == 1;
            }
        }

        return false;
    }

    // 名前で再生するモーションの設定(null:モーションデータの設定を使う)
    protected virtual MotionControllData[] GetMotionHandleData()
    {
        return null;
    }

    //---------------------------------------
    protected void ChangeMotion( string motion_name, bool cross_fade )
    {
        // The name is recorded below even when the clip is missing, so later calls treat it as
        // current.
        if( ShipAnimation.GetClip( motion_name ) == null ){
            BtlFunc.DEBUG_WARNING( "そのアニメーションはありません。" + motion_name );
            BtlFunc.DEBUG_BREAK();
        } else if( cross_fade ){
            // Blends from whatever is playing over 0.2 seconds.
            ShipAnimation.CrossFade( motion_name, 0.2f ); // motion_nameのモーションでクロスフェードする
        } else {
            ShipAnimation.Play( motion_name );
        }

        m_motion_id = motion_name;
    }
    
    protected void SetNextMotion( string motion_id, bool cross_fade = false )
    {
        // Compared with the motion just started. A follow-up equal to the current name is dropped
        // and leaves any earlier queued name in place.
        if( motion_id != m_motion_id ){
            m_next_motion_id = motion_id;
			m_cross_fade = cross_fade;
        }
    }
    
    protected bool IsPlayAnimation()
    {
        // With no Animation found, the ship counts as not playing, so Exec keeps trying queued
        // motions.
        if( ShipAnimation == null ){
            return false;
        }

        return ShipAnimation.isPlaying;
    }
}

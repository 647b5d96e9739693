/*
 * A game camera whose press and drag input can be switched off. While it is off, those events
 * never reach the base camera, and switching it off also zeroes the drag momentum.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
/**
 *	@file       SimCamera.cs
 *  @brief      シミュレーション用のカメラ
 */
//-----------------------------------------------------------------------------
public class SimCamera : GameCamera {

	// ドラッグで動かせるか (艦隊配置中は止める)
	private bool m_drag_movable = true;

	public bool DragMovable
	{
		get { return m_drag_movable; }
		set
		{
			m_drag_movable = value;
			if( !value )
			{
				// Clearing momentum stops any glide left over from the last drag.
				m_momentum = Vector2.zero;
			}
		}
	}

	// プレス
	public override void OnPress( bool isPressed )
	{
		if( !m_drag_movable )
		{
			return;
		}
		base.OnPress( isPressed );
	}

	// ドラッグ
	public override void OnDrag( Vector2 delta )
	{
		if( !m_drag_movable )
		{
			return;
		}
		base.OnDrag( delta );
	}
}

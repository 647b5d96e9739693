/*
 * Holds one route between two map points as a Bezier curve (start, control and end vectors)
 * together with start and end indices. TextWrite and TextRead store these eight values in a fixed
 * order. Load instantiates the route prefab, copies the same curve into each of its three Bezier
 * lines and then shows it as opened or closed according to m_enable. The display methods other
 * than Enable use m_container directly, so they need Load first; Enable also works before Load and
 * just records the flag.
 */
using UnityEngine;
using System.IO;

//   ・・    | は、頂点 （START_V、END_V）
//	|   /   / は、制御点（CONTROL_V）
//  |  /
//    ・・・|
//  |<--->|
//     R
// この時、バネ定数に相当するRを調整し、○部分が2つの円になるようにする。
public class MapCourse : BinaryData
{
	// エディタで
	public int		m_start;
	public int		m_end;
	public Vector2	m_start_v;
	public Vector2	m_control_v;
	public Vector2	m_end_v;

	public MapCourseContainer m_container;				// 子コンテナ

	/// <summary>
	/// Opened flag: Enable sets it, Clear resets it, and Load reads it to choose between Enable and
	/// Disable.
	/// </summary>
	bool			m_enable;
	public GameObject	m_gameobject;			// [参照]設置したオブジェクト


	public MapCourse()
	{
	}

	public MapCourse( int start_, int end_, Vector2 start_v_, Vector2 control_v_, Vector2 end_v_ )
	{
		m_start = start_;
		m_end = end_;
		m_start_v = start_v_;
		m_control_v = control_v_;
		m_end_v = end_v_;

		m_enable = false;
	}

	public void Clear()
	{
		m_enable = false;
	}

	public override void TextWrite( TextWriter tw )
	{
		// The order here must match TextRead exactly: two ints, then start x/y, control x/y and
		// end x/y as floats.
		tw.WriteInt32( m_start );
		tw.WriteInt32( m_end );
		tw.WriteFloat( m_start_v.x );
		tw.WriteFloat( m_start_v.y );
		tw.WriteFloat( m_control_v.x );
		tw.WriteFloat( m_control_v.y );
		tw.WriteFloat( m_end_v.x );
		tw.WriteFloat( m_end_v.y );
	}

	public override void TextRead( TextReader tr )
	{
		m_start = tr.ReadInt32();
		m_end = tr.ReadInt32();
		m_start_v.x = tr.ReadFloat();
		m_start_v.y = tr.ReadFloat();
		m_control_v.x = tr.ReadFloat();
		m_control_v.y = tr.ReadFloat();
		m_end_v.x = tr.ReadFloat();
		m_end_v.y = tr.ReadFloat();
	}

	//--------------------------------------------------------------------------------------
	// ベジェ情報をセット
	//--------------------------------------------------------------------------------------
	public void SetObjectToBezier( BezierLine line, Vector2 start_v_, Vector2 control_v_, Vector2 end_v_ )
	{
		line.m_start_v		= start_v_;
		line.m_controll_v	= control_v_;
		line.m_end_v		= end_v_;

		line.m_is_position_fixed = true;

		line.MeshChanged();
		line.SamplesChanged();
	}

	//--------------------------------------------------------------------------------------
	// ラインを設置
	//--------------------------------------------------------------------------------------
	public void Load( GameObject obj, Transform parent )
	{
		m_gameobject = SceneManager.Instantiate( obj ) as GameObject;
		Transform	tf = m_gameobject.transform;
		tf.parent			= parent;
		// Zeroes the local offset and unit scale so the curve points are interpreted in the
		// parent's space.
		tf.localPosition	= new Vector3( 0, 0, 0 );
		tf.localScale		= new Vector3( 1, 1, 1 );

		// フィールドにあるベジェライン情報をゲットし、MapCourseのパラメータをセット
		m_container = m_gameobject.GetComponent<MapCourseContainer>();
		SetObjectToBezier( m_container.m_line_bezier, m_start_v, m_control_v, m_end_v );
		SetObjectToBezier( m_container.m_line_off_bezier, m_start_v, m_control_v, m_end_v );
		SetObjectToBezier( m_container.m_line_eff_bezier, m_start_v, m_control_v, m_end_v );

		// Applies a flag that was set before Load (for example by Enable while m_container was
		// still null) to the new object.
		if( m_enable )
		{
			Enable();
		}
		else
		{
			Disable();
		}
	}

	public void EnableLine()
	{
		m_container.m_line.SetActive( true );
		m_container.m_line_off.SetActive( true );
		// Starts the main line at zero length, with the unselected line fully visible from rate 0.
		SetLineRate( 0.0f );
	}

	public void Disable()
	{
		m_container.m_line.SetActive( false );
		m_container.m_line_eff.SetActive( false );
	}

	public void Enable()
	{
		if( m_container != null )
		{
			// 表示
			m_container.m_line.SetActive( true );
			// The opened look shows only the main line, drawn to its full rate of 1.
			m_container.m_line_eff.SetActive( false );
			m_container.m_line_off.SetActive( false );

			// 開通済み表示
			m_container.m_line_bezier.MaxRate = 1.0f;
		}
		m_enable = true;
	}

	public void Activate()
	{
		Enable();
		// Same as Enable, but also shows the effect line and plays the line animation.
		m_container.m_line_eff.SetActive( true );
		m_container.m_line_animation.Play();
	}

	public bool GetActive()
	{
		return m_enable;
	}

	public void SetLineRate( float rate )
	{
		m_container.m_line_bezier.MaxRate = rate;
		// The unselected line's start trails the main line's end by 0.05, clamped at 0. For
		// example, rate 0.3 gives min 0.25, and rate 0.02 gives min 0. At 1 or more the unselected
		// line is hidden.
		float line = rate - 0.05f;
		if(line < 0.0f)
		{
			line = 0.0f;
		}
		m_container.m_line_off_bezier.MinRate = line;

		if( rate >= 1.0f ) {
			m_container.m_line_off.SetActive( false );
		}
	}

	public Vector2 GetLineEnd()
	{
		return m_container.m_line_bezier.m_endpoint;
	}

	public int GetStartIndex()
	{
		return m_start;
	}

	public int GetEndIndex()
	{
		return m_end;
	}
}

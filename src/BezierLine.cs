using UnityEngine;

/// <summary>
/// 2次ベジエ曲線の線 (マップの航路). MinRateからMaxRateまでの部分を線にする.
/// </summary>
public class BezierLine : MonoBehaviour
{
	// 始点・制御点・終点 (マップ座標)
	public Vector2 m_start_v;
	public Vector2 m_controll_v;
	public Vector2 m_end_v;

	// 点をデータから設定したか
	public bool m_is_position_fixed = false;

	// 線の終わりの位置 (MaxRateの点)
	public Vector2 m_endpoint;

	float m_min_rate = 0.0f;
	float m_max_rate = 1.0f;

	/// <summary>
	/// 線の始まりの割合 (0～1).
	/// </summary>
	public float MinRate
	{
		get { return m_min_rate; }
		set { m_min_rate = Mathf.Clamp01(value); SamplesChanged(); }
	}

	/// <summary>
	/// 線の終わりの割合 (0～1).
	/// </summary>
	public float MaxRate
	{
		get { return m_max_rate; }
		set { m_max_rate = Mathf.Clamp01(value); SamplesChanged(); MeshChanged(); }
	}

	/// <summary>
	/// 2次ベジエ曲線の t (0～1) の点.
	/// </summary>
	public static Vector2 BezierCurve(float t, Vector2 start, Vector2 control, Vector2 end)
	{
		float u = 1.0f - t;
		return u * u * start + 2.0f * u * t * control + t * t * end;
	}

	/// <summary>
	/// 線の範囲が変わった (線の描画はエンジン側).
	/// </summary>
	public void SamplesChanged()
	{
	}

	/// <summary>
	/// 点が変わった. 線の終わりの位置を求めなおす.
	/// </summary>
	public void MeshChanged()
	{
		m_endpoint = BezierCurve(m_max_rate, m_start_v, m_controll_v, m_end_v);
	}
}

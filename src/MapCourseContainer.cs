using UnityEngine;

// これ全部外部で使用してます。変更するなら、外部も調整してください。
// 各機能
// m_line.....................メインラインをさす
// 	m_line	(offにした時の選ばれていないラインです)
//	m_line_bezier (Mainの方は明示的にこれにする)
// 増えた機能
// m_index..............通し番号

public class MapCourseContainer : MonoBehaviour {
	/// <summary>
	/// Every field is wired in the scene or prefab and read directly by MapCourse; renaming or
	/// removing one breaks that code.
	/// </summary>
	public int	m_index;

	// ライン本体
	public GameObject m_line;					// 選択されている道を描画する
	public GameObject m_line_off;				// 選択されていない道を描画する　消滅処理
	public GameObject m_line_eff;				// ラインとの繋ぎを描画する

	public BezierLine m_line_bezier;			// ライン本体のベジエ曲線コンポーネント	シーン上ではm_lineにあります
	public BezierLine m_line_off_bezier;		// m_lineOffのベジエ曲線コンポーネント
	public BezierLine m_line_eff_bezier;		// m_line_effのベジエ曲線コンポーネント

	public Animation m_line_animation;

	//***注意***
	// 上記3つのベジェ線のみIDを変えて他のエリアでも使用しています。
	// 外部のベジェ線情報コンポーネントを参照するのではなく内部の上記情報を元に経路情報機能作成してください。
}

/*
 * Keeps a fixed pool of target circles. Load instantiates them from one prefab, ShowCannonTarget
 * hands each request to the first hidden circle, and Exec ticks every circle so finished ones hide
 * themselves and become free again. Load must run before Init or Exec, because both iterate the
 * array it creates.
 */
using UnityEngine;
using System;


/// <summary>
/// どの船の、どの辺を狙って砲撃しているのかわかりやすいように
/// 狙っている位置にターゲットサークルを出す
/// </summary>
public class BtlCannonTargetManager : BtlUIComponent {

	private BtlCannonTarget[] m_cannon_target;

	// ターゲットサークル表示可能数
	[SerializeField]
	private int m_target_count = 1;


	public void Load()
	{
		// 砲撃目標表示エフェクトをロード
		string key = "Assets/Resources/Prefabs/eff_touch_point_a";
		UnityEngine.Object loaded_obj = ResourceLoader.Load(key);
		// With the default count of 1, a second show request made while the first circle is still
		// animating finds no free circle and is dropped.
		this.m_cannon_target = new BtlCannonTarget[this.m_target_count];

		// ターゲットサークルをターゲット数分生成
		for ( int i=0 ; i<this.m_target_count ; i++ ) {
			GameObject obj = (GameObject)Instantiate( loaded_obj );
			obj.transform.parent = this.transform;
			obj.transform.localScale = Vector3.one;
			this.m_cannon_target[i] = obj.AddComponent<BtlCannonTarget>();
			// Stop hides each new circle, and being hidden is what FindBtlCannonTarget treats as
			// free.
			this.m_cannon_target[i].Stop();
		}
	}



	/// <summary>
	/// 初期化関数
	/// </summary>
	public override void Init()
	{
		// ターゲットサークルを全部初期化
		foreach ( var target in this.m_cannon_target ) {
			target.Init();
		}
	}


	/// <summary>
	/// 実行
	/// </summary>
	public override void Exec()
	{
		// すべてのターゲットサークルの実行
		foreach ( var target in this.m_cannon_target ) {
			target.Exec();
		}

	}


	/*	エフェクト描画関数	*/

	/// <summary>
	/// ターゲットサークルを表示
	/// pl_idx が0以上なら、その時点でのプレイヤーの船と tgt_pos の差を記録し、
	/// 船の動きに合わせてエフェクト表示に反映する
	/// それ以外なら tgt_pos の場所に直接ターゲットサークルを表示する
	/// </summary>
	public void ShowCannonTarget( Vector3 tgt_pos, int pl_idx, int ship_idx )
	{
		// 未使用のタゲサークルを1つ探す
		BtlCannonTarget target = this.FindBtlCannonTarget();

		// 見つかってたら実行
		if ( target != null ) {
			target.ShowCannonTarget( tgt_pos, pl_idx, ship_idx );
		}
	}


	/// <summary>
	/// 未使用の砲弾目標を見つける
	/// </summary>
	private BtlCannonTarget FindBtlCannonTarget()
	{
		foreach ( var target in this.m_cannon_target ) {
			if( target.IsActive == false ) {
				// Init clears the previous ship link and offset before ShowCannonTarget fills them
				// again.
				target.Init();
				return target;
			}
		}
		// ターゲットを登録しすぎてないかエラーを表示
		BtlFunc.DEBUG_WARNING("砲撃ターゲットを登録しすぎです");
		BtlFunc.DEBUG_BREAK();
		return null;
	}



}

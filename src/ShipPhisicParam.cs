/*
 * Holds a ship's collision data for the physics simulator: mass, bounciness, the hull collider
 * plus a collider for each ram-capable ship object, and a radius summed from them. Force, Reflect
 * and Correct are forwarded to the ship's move controller, so values the simulator writes here
 * land directly in the movement state. Friction picks the static or the dynamic constant by
 * whether the ship is stopped.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipPhisicParam {

	//
	// Private.
	//
	private ShipMoveController	m_ship_move;	// 移動
	private ShipHitCollider		m_hit_coll;		// 当たり判定
	private float				m_radius;		// 円の半径（船のコライダーの合計）
	private float				m_mass;			// 質量
	private float				m_bounciness;	// 跳ね返りの強さ
	private Collider[]			m_colls;		// コライダー（要素数：通常1、キャノン持ちの船は2）

	/*
	 * コンストラクタ.
	 */
	public ShipPhisicParam( ShipMoveController ship_move, ShipHitCollider hit_coll, float mass, float bounciness, ShipObject[] ship_objs )
	{
		m_ship_move = ship_move;
		m_hit_coll = hit_coll;
		m_mass = mass;
		m_bounciness = bounciness;

		//コライダー数は船本体の分1つ。それ以外にキャノンを持っているものは加算
		List<Collider> list = new List<Collider>();
		list.Add( m_hit_coll.BaseCollider );

		foreach( ShipObject obj in ship_objs )
		{
			//体当たり可能ならそのコライダーを取得
			if( ShipObject.IsRam(obj) )
			{
				Collider coll = obj.GetComponent<Collider>();
				if( coll )
				{
					list.Add (coll);
				}
			}
		}

		m_colls = list.ToArray();

		//船が円であると考えて半径を取得
		m_radius = 0.0f;
		// The ship is treated as a circle whose radius adds up each collider's half width on X; a
		// hull with extent 2 and one ram collider with extent 0.5 gives 2.5.
		foreach(Collider coll in m_colls)
		{
			m_radius += coll.bounds.extents.x;
		}
	}

	/*
	 * プロパティ.
	 */
	//円の半径取得
	public float Radius
	{
		get { return m_radius; }
	}
	//跳ね返りの強さ取得
	public float Bounciness
	{
		get { return m_bounciness; }
	}
	//質量取得
	public float Mass
	{
		get { return m_mass; }
	}
	//中心座標
	public Vector3 Center
    {
		get { return m_hit_coll.BaseCollider.bounds.center; }
    }
	//コライダーの取得
	public Collider[] Colliders
	{
		get { return m_colls; }
	}
    //力取得・設定
	public Vector3 Force
    {
		get { return m_ship_move.Force; }
		set { m_ship_move.Force = value; }
	}
	//反射成分の取得・設定
	public Vector3 Reflect
    {
		get { return m_ship_move.Reflect; }
        set { m_ship_move.Reflect = value; }
    }
	//補正成分の取得・設定
	public Vector3 Correct
	{
		get { return m_ship_move.Correct; }
		set { m_ship_move.Correct = value; }
	}
	//ちょっとだけ本物の摩擦係数
	public float Friction
	{
		get { return m_ship_move.IsStop ? BtlDef.SHIP_STATIC_FRICTION : BtlDef.SHIP_DYNAMIC_FRICTION; }
	}
	
	/*
	 * コライダーのAABBで交差判定.
     * ※コストを掛けずに事前判定するための物
	 */
	public bool Intersects(ShipPhisicParam param)
	{
		Collider[] colls = param.Colliders;

		//かかるコストが増えてくるようなら、２重ループではなくバウンディングボックスで計算するほうが良い
		for( int my=0; my<m_colls.Length; my++)
		{
			for( int tg=0; tg<colls.Length; tg++ )
			{
				if( m_colls[my].bounds.Intersects(colls[tg].bounds) ){
					return (true);
				}
			}
		}

		return( false );
	}
}

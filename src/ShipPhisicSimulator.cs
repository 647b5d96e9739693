/*
 * Pushes overlapping live ships apart each frame. Load gathers player and enemy ships into one
 * list and picks a correction coefficient, so it must run before Exec. Exec tests every pair once,
 * reports the clash to both ships, and computes a position correction and a bounced force per pair
 * into each ship's physics parameters. A second pass then applies those values to each live ship
 * and clears them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipPhisicSimulator {

    //============================================================
    // 定数.
    //============================================================
	private const float CORRECT_COEF_NORMAL		= 0.05f;		// 推論係数（通常）
	private const float CORRECT_COEF_FORT		= 0.01f;		// 推論係数（要塞戦）

	private float correct_coef;	// 推論係数


    List<Ship> m_ship_list;

	//============================================================
	// パブリック.
	//============================================================
    /*
     * コンストラクタ
     */
    public ShipPhisicSimulator()
    {
    }

    /*
     * ロード
     */
    public void Load(Ship[] pl_ships, Ship[] en_ships)
    {
        m_ship_list = new List<Ship>(pl_ships);
        m_ship_list.AddRange(en_ships);

		//推論係数の設定
		correct_coef = ( BtlMain.GetBtlMain().IsFortBattle() ) ? CORRECT_COEF_FORT : CORRECT_COEF_NORMAL;
    }

    /*
     * 実行
     */
	public void Exec()
    {
		//ポーズ中は実行しない
		if ( Time.timeScale <= 0.0f ){ return; }

        for( int index01 = 0; index01 < m_ship_list.Count; index01++)
        {
			//死んでたら実行しない
			if( !m_ship_list[index01].IsLive() ){ continue; }
			
            // Starting at index01 + 1 visits each unordered pair once, which is why Hit is called
            // in both directions by hand.
            for( int index02 = index01 + 1; index02 < m_ship_list.Count; index02++)
            {
				//対象が死んでたら実行しない
				if( !m_ship_list[index02].IsLive() ){ continue; }
				
                if( m_ship_list[index01].PhisicParam.Intersects(m_ship_list[index02].PhisicParam) )
                {
                    Hit(m_ship_list[index01], m_ship_list[index02]);
                    Hit(m_ship_list[index02], m_ship_list[index01]);

                    Calc(m_ship_list[index01].PhisicParam, m_ship_list[index02].PhisicParam);
                }
            }
        }

        for( int cnt = 0; cnt < m_ship_list.Count; cnt++)
        {
			//死んでたら実行しない
			if( !m_ship_list[cnt].IsLive() ){ continue; }
			
            Apply( m_ship_list[cnt] );
        }
    }

    /*
     * 当たったよ
     */
    private void Hit(Ship ship01, Ship ship02)
    {
		//自軍チーム同士
		if(ship01.m_pl_idx == ship02.m_pl_idx){
			//艦隊の船は自艦隊の単独で停止している船に当たった時によろける
			if ( 1==ship01.m_cl_ship_data.stop_hit_my_ship && ship02.IsStop() ){
				ship01.Clash(ship02);
			}

		}else{
			//ぶつかった側
			ship01.Clash(ship02);
		}
    }

    /*
     * 計算実行
     * 基本的な弾性衝突を角を内包する球で行っている。
     * 摩擦はを考慮して行っていないので、どちらの船も外力を受け取るまで動き続ける。
     * ここで行うのは計算のみで、適用は別途行う。
     */
    private void Calc(ShipPhisicParam ship01, ShipPhisicParam ship02)
    {
        // 座標同士の水平方向距離を求める
        Vector3 dist = ship02.Center - ship01.Center;
        dist.y = 0.0f;

        // 半径（コライダーの足し算）
        float radius = ship01.Radius + ship02.Radius;

        // 半径から座標間の距離を引いたものの半分
        // 目的地までの移動距離になる
        float diff = radius - dist.magnitude;
        // Each ship takes half the overlap: radii summing to 3 with centers 2 apart give 0.5,
        // scaled by the coefficient to 0.025 in normal battles.
        diff *= 0.5f;

		// 補正量
		Vector3 correct = dist.normalized * diff;
		correct *= correct_coef;
        // Correct accumulates over all overlapping pairs, while Reflect below is assigned, so the
        // last pair processed sets it.
        ship01.Correct -= correct;
        ship02.Correct += correct;

        // 衝突方向
        Vector3 normal = dist.normalized;
            
        // 力ベクトル
        Vector3 force01 = ship01.Force;
        Vector3 force02 = ship02.Force;

        // 衝突方向への力
        float dot01 = Vector3.Dot(force01, normal);
        float dot02 = Vector3.Dot(force02, normal);

        // 衝突時と整合した力
        Vector3 force_common01 = force01 - (normal * dot01);
        Vector3 force_common02 = force02 - (normal * dot02);

        // 跳ね返りのパワー
        float mass01 = ship01.Mass;
        float mass02 = ship02.Mass;
        float bounce01 = ship01.Bounciness;
        float bounce02 = ship02.Bounciness;

        // 質量を加味した弾性衝突計算
        float addforce01 = (mass01 * dot01 + mass02 * dot02 - (mass02 * bounce01 * (dot01 - dot02))) / (mass01 + mass02);
        float addforce02 = (mass01 * dot01 + mass02 * dot02 + (mass01 * bounce02 * (dot01 - dot02))) / (mass01 + mass02);

        // 結果を設定
        ship01.Reflect = force_common01 + (normal * addforce01);
        ship02.Reflect = force_common02 + (normal * addforce02);
    }

    /*
     * 結果を適用する
     */
    private void Apply(Ship ship)
    {
		//要塞は押し返さない
		if( ship.IsFort() ){ return; }
		
        ShipPhisicParam param = ship.PhisicParam;

		/*
		 * 補正
		 */
		if (param.Correct.magnitude > 0)
		{
            //補正
			ship.transform.position += param.Correct * param.Friction;
            param.Correct = Vector3.zero;
		}

		/*
		 * 反射力
		 */
        if (param.Reflect.magnitude > 0)
        {
			//力を格納
			param.Force = (param.Reflect * param.Friction);
            param.Reflect = Vector3.zero;
        }
    }
}

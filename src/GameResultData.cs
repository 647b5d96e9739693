using System;

// バトル結果 (GameParam.GetResult で作られ、UIResult が送信に使う)
public class GameResultData
{
	public float	m_destruction_rario;	// 敵の破壊率
	public int		m_got_star_count;		// 獲得した星の数
	public long[]	m_user_ship_id;			// 出撃した船のユーザー船ID
	public float[]	m_atk_pos_x;			// 船の攻撃位置
	public float[]	m_atk_pos_y;
	public int		m_got_item_count;		// 獲得アイテム数
	public int		m_sp_item_count;		// 獲得特殊アイテム数
	public int[]	m_got_resouce = new int[Enum.GetValues(typeof(RESOURCE_TYPE)).Length];	// 獲得資源(RESOURCE_TYPE ごと)
}

/*
 * Tracks the damage an owner takes and, each time the owner's damage-based attack rate crosses a
 * step boundary, posts a text line to the battle UI. OnDamaged adds to the total, then asks the
 * owner for its current rate. IsDamageRateChanged rounds that rate down to a multiple of the step,
 * clamps it to the configured minimum and maximum, and stores it as the previous rate.
 * SetDefeatInfo then formats the owner's name, the recorded skill name and the stored rate's
 * distance from 100 into the message.
 */
using UnityEngine;

//------------------------------------------------
//------------------------------------------------
/**
 * <summary>
 * 敗北情報を記録するクラスを実装したスクリプト
 * </summary>
 */
[System.Serializable]
public class BtlDamageCounter
{
	// プロパティ --------------------------
	/** アタッチすべきオーナー */
	[SerializeField] BtlObject m_owner;
	/** ダメージ合計値 */
	[SerializeField] float m_total;
	/** 除算的なダメージを計算するために使用する値 */
	[SerializeField] float m_div;
	/** 最小値 */
	[SerializeField] float m_min;
	/** 最大値 */
	[SerializeField] float m_max;
	/** 増加値 */
	[SerializeField] float m_inc;
	/** 前回のダメージレート */
	float m_prev_rate;
	/** スキル名 */
	string m_skill_name;

	/** 比較用 */
	float m_temp_val;


	//------------------------------------------------
	/**
	 * <summary> コンストラクタ </summary>
	 */
	public BtlDamageCounter( BtlObject owner )
	{
		// データを初期化
		m_owner = owner;
		m_total = 0.0f;
		// The divisor, bounds and step size all come from the base data tables, so tuning them
		// needs no code change.
		m_div = BaseDataManager.GetDefineData( DefineDataType.ATK_BY_DAMAGED_RATE );
		m_min = BaseDataManager.GetDefineData( DefineDataType.ATK_BY_DAMAGED_MIN );
		m_max = BaseDataManager.GetDefineData( DefineDataType.ATK_BY_DAMAGED_MAX );
		m_inc = BaseDataManager.GetDefineData( DefineDataType.ATK_BY_DAMAGED_LOG );
		// A rate of 1.0 is the neutral baseline that the first step comparison is measured
		// against.
		m_prev_rate = 1.0f;
		m_skill_name = string.Empty;
		// Starting at zero means a skill name is recorded only when a strictly positive value is
		// passed.
		m_temp_val = 0.0f;
	}

	/** ダメージ合計値 */
	public float Total{ get{ return m_total; } }
	/** 除算的なダメージを計算するために使用する値 */
	public float Div{ get{ return m_div; } }
	/** 最小値 */
	public float Min{ get{ return m_min; } }
	/** 最大値 */
	public float Max{ get{ return m_max; } }
	/** スキル名 */
	public string SkillName{ get{ return m_skill_name; } }


	//------------------------------------------------
	/**
	 * <summary>
	 * スキル名をセットする
	 * 値が大きい場合のみセットする
	 * </summary>
	 */
	public void SetSkillName( string skill_name, float val )
	{
		// Only a strictly larger value replaces the name, so ties keep the first skill seen.
		if( val > m_temp_val )
		{
			m_skill_name = skill_name;
			m_temp_val = val;
		}
	}


	//------------------------------------------------
	/**
	 * <summary>
	 * 内部データのリセット
	 * バトル開始時に呼ばれる
	 * </summary>
	 */
	public void Reset()
	{
		// 内部データのリセット
		m_total = 0.0f;
		// Reset leaves the skill name and its comparison value untouched, so the largest value
		// seen since construction is still used.
		m_prev_rate = 1.0f;

		// 敗北情報のリセット
		SetDefeatInfo( 1.0f );
	}


	//------------------------------------------------
	/**
	 * <summary>
	 * ダメージレートを計算する
	 * </summary>
	 */
	public float CalcDamageRate()
	{
		// 割算はしたくないのでチェック
		if( m_div <= 0.0f ){ return 0.0f; }

		// 何のダメージを受けていないのならチェック
		if( m_total <= 0.0f ){ return 0.0f; }

		// ダメージレートを算出して返す
		return m_total / m_div;
	}


	//------------------------------------------------
	/**
	 * <summary> ダメージを食らった時に呼ばれる </summary>
	 */
	public void OnDamaged( BtlObject btl_obj, float damage, DAMAGE_LABEL_TYPE label_type, float off_y )
	{
		// ダメージが0以下の場合は何もしない
		if( damage <= 0.0f ){ return;}

		// ダメージの合計値に足し込む
		m_total += damage;

		// 現在のダメージレートを算出
		float curr_rate = m_owner.GetAtkRateByDamaged();

		// ダメージレートが基準値の倍数に達した場合は、敗北情報をセットする
		if( IsDamageRateChanged( curr_rate ) == true )
		{
			// This passes the stepped, clamped rate that IsDamageRateChanged just stored, not the
			// raw rate, so the message shows whole steps only.
			SetDefeatInfo( m_prev_rate );
		}
	}


	//================================================
	/**
	 * <summary>
	 * 倍率が基準値よりも増減したかどうかを判断する
	 * 引数はダメージレート
	 * </summary>
	 */
	private bool IsDamageRateChanged( float damage_rate )
	{
		// 倍率を増加値（基準値）で割って小数点を切り捨てる
		int curr_val = Mathf.FloorToInt( damage_rate / m_inc );
		// For example, with a step of 0.1, a stored rate of 1.0 and a new rate of 1.25, this gives
		// 10 and the line above gives 12.
		int prev_val = Mathf.FloorToInt( m_prev_rate / m_inc );

		// 切り捨てた値に増加値を掛けることで、倍率を算出しなおす
		float curr_rate = curr_val * m_inc;

		// 最大値・最小値の制限を掛けながら、倍率を更新して良いかどうかを判断する

		// 前回計算したレートと比較して、レートが増えた場合増減の情報を返す
		int comp_val = curr_val - prev_val;
		// A rate that moves within the same step gives zero here and posts nothing.
		if( comp_val > 0 )
		{
			// 最大値のチェック
			if( m_prev_rate >= m_max ){ return false; }

			// レートを更新する
			m_prev_rate = Mathf.Min( curr_rate, m_max );
			// Continuing the example with a maximum of 1.5, the stored rate becomes 1.2.
			return true;
		}
		else if( comp_val < 0 )
		{
			// 最小値のチェック
			if( m_prev_rate <= m_min ){ return false; }

			// レートを更新する
			m_prev_rate = Mathf.Max( curr_rate, m_min );

			// 変化の結果が0の場合は無視する
			if( m_prev_rate == 0.0f ){ return false; }

			// A decrease is clamped up to the minimum, and if that still leaves exactly zero, no
			// message is posted.
			return true;
		}

		// 変化なしのため、falseを返す
		return false;
	}


	//================================================
	/**
	 * <summary> 敗北情報をセットする </summary>
	 */
	private void SetDefeatInfo( float val )
	{
		// オーナー情報のチェック
		if( m_owner == null ){ return; }

		// プレイヤータイプのチェック
		if( BtlFunc.GetPlayerType( m_owner.m_pl_idx ) == PLAYER_TYPE.ENEMY ){ return; }

		// テキストを取得
        string s = Localization.Get("BTL_ST_LOG_ATK_BY_DAMAGED");

		// 置き換える値を取得
		int percent = BtlFunc.ToPercentage( val, 1.0f );

		// 値から100を引いて、正負どちらも正の値に変更する
		percent -= 100;
		// The absolute value makes increases and decreases both show as a positive figure.
		percent = BtlFunc.BtlAbsI( percent );
		
		// テキストを置き換える
		s = s.Replace( "{0}", m_owner.m_name );
		// The placeholders are filled by plain text replacement rather than string.Format, so only
		// the exact tokens {0}, {1} and {2} are substituted.
		s = s.Replace( "{1}", SkillName );
		s = s.Replace( "{2}", percent.ToString() );

		// テキストをUIに表示する
		BtlUI.Instance.defeatInfo.SetAnyText( s );
	}
}

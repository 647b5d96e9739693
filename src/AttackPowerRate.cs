/*
 * Attack power multipliers per target kind; Init sets every one to 1, and the text methods store a
 * length-prefixed array followed by the two single rates.
 */
using System;

// 攻撃力倍率 (攻撃相手の種類ごと、ClUnitTypeData の中に読み書きされる)
[Serializable]
public class AttackPowerRate {
	public float[]	unit_type_rate;		// キャラへの倍率(UNIT_TYPE ごと)
	public float	ship_obj_rate;		// 船オブジェクトへの倍率
	public float	monster_rate;		// 海獣への倍率

	// 初期値(等倍)
	public void Init() {
		// One slot per UNIT_TYPE below MAX, so a UNIT_TYPE value indexes it directly.
		unit_type_rate = new float[(int)UNIT_TYPE.MAX];
		for (int i = 0; i < unit_type_rate.Length; ++i) {
			unit_type_rate[i] = 1.0f;
		}
		ship_obj_rate = 1.0f;
		monster_rate = 1.0f;
	}

	// テキスト書き込み (TextRead と同じ順番)
	public void TextWrite(TextWriter tw) {
		tw.WriteInt32(unit_type_rate.Length);
		for (int i = 0; i < unit_type_rate.Length; ++i) {
			tw.WriteFloat(unit_type_rate[i]);
		}
		tw.WriteFloat(ship_obj_rate);
		tw.WriteFloat(monster_rate);
	}

	// テキスト読み込み
	public void TextRead(TextReader tr) {
		// The stored length wins over UNIT_TYPE.MAX, so data saved with fewer types gives a
		// shorter array.
		unit_type_rate = new float[tr.ReadInt32()];
		for (int i = 0; i < unit_type_rate.Length; ++i) {
			unit_type_rate[i] = tr.ReadFloat();
		}
		ship_obj_rate = tr.ReadFloat();
		monster_rate = tr.ReadFloat();
	}
}

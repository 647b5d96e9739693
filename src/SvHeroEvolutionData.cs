/// <summary>
/// Evolution id shared across several heroes.
/// </summary>
public class SvHeroEvolutionData
{
	public int id;						// 進化ID (複数ヒーローで共通化) ここから最大初期ステータス参照・キャラクターイメージ参照
	public float atk_coefficient;		// ATK係数 %
	public float hp_coefficient;		// HitPoint係数
	public float cannon_skill_coefficient;		// 艦砲スキルの係数
	public float cannon_interval_coefficient;	// 艦砲リロードタイム短縮係数
}


// プロジェクトのレイヤー番号 (スキル演出用)
public enum PrjLayer
{
	DEFAULT	= 0,	// Default
	SKILL	= 15,	// スキルカメラだけが映すレイヤー
}

using UnityEngine;

/// <summary>
/// シムのキャラクター (島を歩く・船に乗るヒーロー).
/// </summary>
public class SimChara : MonoBehaviour
{
	// ヒーローデータ
	public SvUserHeroData m_user_hero_data;
	// 表示モデル
	public HeroModel m_model;

	/// <summary>
	/// ヒーローか.
	/// </summary>
	public bool IsHero
	{
		get { return m_user_hero_data != null; }
	}

	/// <summary>
	/// 待機モーション.
	/// </summary>
	public void PlayIdleMotion()
	{
		PlayMotion(BTL_MOTION.IDLE);
	}

	/// <summary>
	/// モーション再生. モデルが読み込めなかったときは再生しない.
	/// </summary>
	public void PlayMotion(BTL_MOTION motion)
	{
		if (m_model.m_mdl == null)
		{
			return;
		}
		m_model.PlayMotion(motion);
	}
}

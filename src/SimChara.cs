using UnityEngine;

/// <summary>
/// シムのキャラクター (島を歩く・船に乗るヒーロー).
/// </summary>
public class SimChara : MonoBehaviour
{
	// ヒーローデータ
	public SvUserHeroData m_user_hero_data;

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
	/// モーション再生. モデルにないモーションは再生しない.
	/// </summary>
	public void PlayMotion(BTL_MOTION motion)
	{
		Animation anim = GetComponentInChildren<Animation>();
		BtlMotionData data = DataTableManager.GetData<BtlMotionData>((int)motion);
		if (anim == null || data == null || anim.GetClip(data.name) == null)
		{
			return;
		}
		anim.CrossFade(data.name);
	}
}

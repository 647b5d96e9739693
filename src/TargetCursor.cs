/*
 * Target cursor sprite that plays its animation on Start, then hides itself through Stop on the
 * first Exec that finds the animation no longer playing.
 */
using UnityEngine;




/*
 *	ターゲットカーソルクラス
 */
public class TargetCursor : BtlSpriteBase
{

	//! ターゲットカーソルのアニメーション名群
	const string ANIM_NAME = "TargetCursor";

	//! コンストラクタ
	public TargetCursor()
	{

	}

	//! 初期化
	public override void Start()
	{
		this.SetActive(true);

		// アニメーション再生
		this.GetComponent<Animation>().Play(ANIM_NAME);
	}

	//! 実行
	public override void Exec()
	{
		// アニメーション実行中か？
		if (this.GetComponent<Animation>().IsPlaying(ANIM_NAME)) {
			//ターゲットカーソルアニメーションは再生中なら何もしない
		} else {
			//ターゲットカーソルアニメーションが終了したら、ターゲットカーソルを非表示にする
			this.Stop();
		}
	}


	//! 停止
	public override void Stop()
	{
		this.GetComponent<Animation>().Stop();

		base.Stop();
	}
}

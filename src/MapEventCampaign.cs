/*
 * Runs the enter, idle and exit animation of a campaign banner together with its countdown. Enter
 * and Exit only set flags, and the Move coroutine polls those flags to play the enter clip
 * forward, loop the effect clip, then play the enter clip backward. While the banner is shown,
 * Update refreshes the remaining time about once a second and calls Exit when the end time set by
 * SetText has passed.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// イベント中マップUI用キャンペーン表示
/// </summary>
public class MapEventCampaign : MonoBehaviour
{
	/// <summary>
	/// アニメーション
	/// </summary>
	public Animation m_animation;
	/// <summary>
	/// 文字
	/// </summary>
	public UILabel m_caption;
	public UILabel m_remain;
	/// <summary>
	/// 入場トリガ
	/// </summary>
	private bool m_enter;
	/// <summary>
	/// 退場トリガ
	/// </summary>
	private bool m_exit;
	/// <summary>
	/// 表示中か
	/// </summary>
	private bool m_is_display;
	/// <summary>
	/// 残り時間の更新が必要か
	/// </summary>
	private bool m_need_remain;
	/// <summary>
	/// 終了時間
	/// </summary>
	private System.DateTime m_end_date;
	/// <summary>
	/// 更新間隔カウンタ
	/// </summary>
	private float m_update_interval;

	void Start()
	{
		// 準備
		StartCoroutine(Move());
	}

	/// <summary>
	/// 移動処理
	/// </summary>
	IEnumerator Move()
	{
		// クリップ名
		string clip_enter = "KoraBonusEnter";
		string clip_eff = "KoraBonusEff01";

		// フレームを先頭に合わせ停止
		AnimationState state = m_animation[clip_enter];
		// With speed 0 the clip holds its first frame, so the banner stays in its hidden pose
		// until m_enter is set.
		state.time = 0;
		state.speed = 0;
		m_animation.Play(clip_enter);

		// 非表示状態を設定
		m_is_display = false;

		while (true)
		{
			// トリガー待ち.
			while (!m_enter)
			{
				yield return null;
			}

			// 入場開始
			state.time = 0;
			state.speed = 1;
			m_animation.Play(clip_enter);

			// 表示済みを設定
			m_is_display = true;

			// アニメーション終了まで待ち
			while (m_animation.isPlaying)
			{
				yield return null;
			}

			// 入場トリガ解除
			m_enter = false;

			// エフェクトアニメーション開始
			m_animation.Play(clip_eff);

			// 退場トリガ待ち
			while (!m_exit)
			{
				yield return null;
			}

			// 退場開始
			state.time = state.length;
			// Exit plays the same enter clip from its last frame at speed -1, so it runs in
			// reverse back to the hidden pose.
			state.speed = -1;
			m_animation.Play(clip_enter);

			// アニメーション終了まで待ち
			while (m_animation.isPlaying)
			{
				yield return null;
			}

			// 非表示済みを設定
			m_is_display = false;

			// 退場トリガ解除
			m_exit = false;
		}
	}

	void Update()
	{
		if (m_is_display && m_need_remain)
		{
			m_update_interval += Time.deltaTime;
			// Time accumulates and the label refreshes when it passes one second, so the countdown
			// is updated about once a second.
			if (m_update_interval > 1.0f)
			{
				m_update_interval = 0;

				System.TimeSpan remain = m_end_date - TimeUtil.Now;
				if (remain.TotalSeconds < 0)
				{
					// 期限切れ
					m_remain.text = string.Empty;

					// 表示トリガをOFF
					m_is_display = false;

					// 退場
					Exit();
				}
				else
				{
					// 残り時間表示
					var total_sec = (int)remain.TotalSeconds;
					// The largest unit that fits is chosen. For example, 90 s shows the minute
					// format with (1, 30), and 3 700 s shows the hour format with (1, 1).
					if (total_sec < 60)
					{
						m_remain.text = string.Format(Localization.Get("CHEST_MAP_FEAVER_TIME_REMAIN_SEC"), remain.Seconds);
					}
					else if (total_sec < 60 * 60)
					{
						m_remain.text = string.Format(Localization.Get("CHEST_MAP_FEAVER_TIME_REMAIN_MIN"), (int)remain.TotalMinutes, remain.Seconds);
					}
					else if (total_sec < 60 * 60 * 24)
					{
						m_remain.text = string.Format(Localization.Get("CHEST_MAP_FEAVER_TIME_REMAIN_HOUR"), (int)remain.TotalHours, remain.Minutes);
					}
					else
					{
						m_remain.text = string.Format(Localization.Get("CHEST_MAP_FEAVER_TIME_REMAIN_DAY"), (int)remain.TotalDays, remain.Hours);
					}
				}
			}
		}
	}

	/// <summary>
	/// テキストを設定
	/// </summary>
	/// <param name="caption">キャプション部</param>
	/// <param name="end">終了時間</param>
	public void SetText(string caption, long end, string remain_text="")
	{
		this.m_caption.text = caption;

		// A negative end shows remain_text as fixed text and turns the countdown off.
		if (end < 0)
		{
			this.m_remain.text = remain_text;

			// 更新不要
			this.m_need_remain = false;
		}
		else
		{
			this.m_need_remain = true;
			// The interval counter is set to 1.0, so the first Update with positive deltaTime
			// while the banner is displayed refreshes the label at once.
			this.m_end_date = TimeUtil.GetDateTime(end, true);

			// 即座に表示
			m_update_interval = 1.0f;
		}
	}

	/// <summary>
	/// 入場
	/// </summary>
	public void Enter()
	{
		// Each trigger clears the other, so the most recent Enter or Exit call decides which wait
		// in Move is released.
		m_enter = true;
		m_exit = false;
	}

	/// <summary>
	/// 退場
	/// </summary>
	public void Exit()
	{
		m_exit = true;
		m_enter = false;
	}
}

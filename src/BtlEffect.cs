/*
 * One pooled effect: Start shows it and restarts its particles, Exec is called each frame and
 * returns it to the pool once nothing plays, and Stop lets it fade first. Returning to the pool
 * only deactivates the object; Release destroys it.
 */
using UnityEngine;

/// <summary>
/// エフェクト1個 (BtlEffectManager がプールして idx / uniq で指す)
/// パーティクルとアニメーションを再生し、終わったら非表示に戻してプールに返す
/// </summary>
public class BtlEffect : MonoBehaviour {

	public GameObject			m_ptc;				// エフェクトのオブジェクト
	public ParticleSystem[]		m_ps;				// 中のパーティクル
	public Animation[]			m_anim;				// 中のアニメーション
	public bool					m_flag;				// 再生中
	public int					m_uniq;				// 再生ごとの番号(BtlEffectManager が付ける)
	public int					m_counter;			// 再生してからのフレーム数(一番古いものを差し替える)
	public System.Action<int>	m_eventDestroy;		// オブジェクトが破棄された時(idx)

	private int					m_idx;
	private Vector3				m_base_scale;
	private bool				m_force_loop;		// 終わっても止めない
	private bool				m_no_time_stop;		// 時間停止中も進む
	private bool				m_stopping;			// フェードアウト中
	private float				m_fade_timer;

	// 生成時(プールの枠 idx)
	public void Create(int idx) {
		m_idx = idx;
		m_ps = m_ptc.GetComponentsInChildren<ParticleSystem>(true);
		m_anim = m_ptc.GetComponentsInChildren<Animation>(true);
		m_base_scale = m_ptc.transform.localScale;
	}

	// 初期化(非再生状態)
	public void Init() {
		m_flag = false;
		m_counter = 0;
		m_stopping = false;
		m_fade_timer = 0f;
		m_ptc.SetActive(false);
	}

	// 破棄
	public void Release() {
		// m_eventDestroy is cleared before the object is destroyed, so a later OnDestroy here
		// calls no handler.
		m_flag = false;
		m_eventDestroy = null;
		GameObject.Destroy(m_ptc);
	}

	// 再生開始
	public void Start(Vector3 pos, Quaternion qua, bool force_loop, bool no_time_stop) {
		m_flag = true;
		m_counter = 0;
		m_stopping = false;
		m_fade_timer = 0f;
		m_force_loop = force_loop;
		m_no_time_stop = no_time_stop;

		m_ptc.transform.position = pos;
		m_ptc.transform.rotation = qua;
		m_ptc.SetActive(true);

		// Clear before Play drops particles left from the last use, and emission is switched back
		// on because Stop turns it off.
		foreach (ParticleSystem ps in m_ps) {
			ps.Clear();
			ps.Play();
			ps.enableEmission = true;
		}
	}

	// 毎フレーム
	public void Exec() {
		m_counter++;

		// While fading, the end waits for both the timer and any particles still alive.
		if (m_stopping) {
			// フェードの時間が過ぎて、残ったパーティクルが消えたら終わり
			m_fade_timer -= BtlFunc.GetFrameTime(m_no_time_stop);
			if (m_fade_timer <= 0f && !IsPlayingParticle()) {
				Destroy();
			}
			return;
		}

		// With force_loop the effect never ends by itself; only Stop or Destroy ends it.
		if (!m_force_loop && !IsPlayingParticle() && !IsPlayingAnimation()) {
			Destroy();
		}
	}

	// フェードアウトしてから終わる(fade 秒、0 ならすぐ終わる)
	public void Stop(float fade) {
		// Example: Stop(0.5) stops emission, and Exec ends the effect once 0.5 of frame time has
		// passed and no particle is alive.
		if (fade <= 0f) {
			Destroy();
			return;
		}
		foreach (ParticleSystem ps in m_ps) {
			ps.enableEmission = false;
		}
		m_stopping = true;
		m_fade_timer = fade;
	}

	// すぐに終わってプールに戻る
	public void Destroy() {
		foreach (ParticleSystem ps in m_ps) {
			ps.Stop();
			ps.Clear();
		}
		foreach (Animation anim in m_anim) {
			anim.Stop();
		}
		m_flag = false;
		m_stopping = false;
		m_ptc.SetActive(false);
	}

	public void SetOffsetScale(Vector3 scale) {
		// Always relative to the scale taken in Create, so repeated calls do not compound.
		m_ptc.transform.localScale = Vector3.Scale(m_base_scale, scale);
	}

	public void SetPlaySpeed(float spd) {
		foreach (ParticleSystem ps in m_ps) {
			ps.playbackSpeed = spd;
		}
		foreach (Animation anim in m_anim) {
			// A later SetPlaySpeed overwrites the negative speed set by a reverse PlayAnimation
			// and turns it forward again.
			foreach (AnimationState state in anim) {
				state.speed = spd;
			}
		}
	}

	public void SetPos(Vector3 pos) {
		m_ptc.transform.position = pos;
	}

	public void SetRotation(Quaternion qua) {
		m_ptc.transform.rotation = qua;
	}

	// アニメーション再生(逆再生は終わりから)
	public void PlayAnimation(bool is_reverse) {
		foreach (Animation anim in m_anim) {
			anim.Play();
			if (is_reverse) {
				foreach (AnimationState state in anim) {
					// A negative speed starting from the last frame plays the clip backwards to
					// its start.
					state.speed = -Mathf.Abs(state.speed);
					state.time = state.length;
				}
			}
		}
	}

	// オブジェクトごと破棄された(親ごと消された等)ときはマネージャーから外してもらう
	void OnDestroy() {
		// Runs when Unity destroys the component, not when the Destroy method above returns it to
		// the pool.
		if (m_eventDestroy != null) {
			m_eventDestroy(m_idx);
		}
	}

	private bool IsPlayingParticle() {
		foreach (ParticleSystem ps in m_ps) {
			if (ps.IsAlive(true)) {
				return true;
			}
		}
		return false;
	}

	private bool IsPlayingAnimation() {
		foreach (Animation anim in m_anim) {
			if (anim.isPlaying) {
				return true;
			}
		}
		return false;
	}
}

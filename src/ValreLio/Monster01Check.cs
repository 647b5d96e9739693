/*
 * Drives a test scene for one monster model, where on-screen buttons play its attack, damage,
 * death, revival and intro animations together with their particle prefabs. Attacks with a wind-up
 * set the shared timer and mode, and Update counts the timer down. When the timer drops below
 * zero, Update launches the projectile, spawns the impact, or destroys the flying projectile.
 * Start must run first, because it resolves the effect nodes and the Animation that every action
 * uses. Only one timed sequence is tracked at a time, since timer, mode and bullet are single
 * fields.
 */
using UnityEngine;

namespace ValreLio
{
	/// <summary>
	/// 汎用ボスチェック用
	/// </summary>
	public class Monster01Check : MonoBehaviour
	{
	    /// <summary>
	    /// Prepare values wait for a wind-up to end, Control values move a spawned projectile until
	    /// its lifetime runs out, and TackleImpact is never assigned.
	    /// </summary>
	    enum Mode
	    {
	        None,
	        PrepareBullet,
	        ControlBullet,
	        PrepareBlade,
	        ControlBlade,
	        PrepareTackle,
	        TackleImpact,
	    }

	    /// <summary>
	    /// モンスター本体
	    /// </summary>
	    public GameObject monster;

	    /// <summary>
	    /// 射撃時のプレハブ
	    /// </summary>
	    public GameObject bulletPrefab;

	    /// <summary>
	    /// 射撃時の発射口エフェクトプレハブ
	    /// </summary>
	    public GameObject bulletMuzzlePrefab;

	    /// <summary>
	    /// かまいたち溜め時のプレハブ
	    /// </summary>
	    public GameObject bladeAuraPrefab;

	    /// <summary>
	    /// かまいたち時のプレハブ
	    /// </summary>
	    public GameObject bladeBulletPrefab;

	    /// <summary>
	    /// 死亡時のプレハブ
	    /// </summary>
	    public GameObject deathEffectPrefab;

	    /// <summary>
	    /// タックル溜め時のプレハブ
	    /// </summary>
	    public GameObject tackleAuraPrefab;

	    /// <summary>
	    /// タックル時の激突エフェクトプレハブ
	    /// </summary>
	    public GameObject tackleImpactPrefab;

	    /// <summary>
	    /// ダメージ被弾時のプレハブ
	    /// </summary>
	    public GameObject damagePrefab;

	    /// <summary>
	    /// 生成演出プレハブ
	    /// </summary>
	    public GameObject introEffectPrefab;

	    /// <summary>
	    /// かまいたち溜めのノード位置
	    /// </summary>
	    Transform effBladeAuraNode;

	    /// <summary>
	    /// モンスターのアニメーション
	    /// </summary>
	    Animation anim;

	    /// <summary>
	    /// 射撃のインスタンス
	    /// </summary>
	    GameObject bullet;

	    /// <summary>
	    /// 代表タイマー
	    /// </summary>
	    float timer;

	    /// <summary>
	    /// 代表モード
	    /// </summary>
	    Mode mode;

        /// <summary>
        /// かまいたちのフレーム
        /// </summary>
        public float bladeFrame = 65;

        /// <summary>
        /// タックルのフレーム
        /// </summary>
        public float tackleFrame = 65;

	    /// <summary>
	    /// タックル溜めのノード位置
	    /// </summary>
	    Transform effTackleAuraNode;

	    /// <summary>
	    /// 射撃のノード位置
	    /// </summary>
	    Transform effBulletNode;

		/// <summary>
		/// 初期化
		/// </summary>
		void Start ()
        {
            // The model must contain this exact bone path, because Find returns null otherwise.
            effBladeAuraNode = monster.transform.Find("root/j_kosi/j_mune/j_kubi_a/j_kubi_b/j_kao/_baseobjroot_01_");
			// The tackle aura is attached at the monster root rather than at a bone.
			effTackleAuraNode = monster.transform;
            effBulletNode = monster.transform.Find("root/j_kosi/eff_point_02");
            // The Animation may sit on a child of the monster, so the search includes children;
            // idle is the resting clip that the other actions queue back to.
            anim = monster.GetComponentInChildren<Animation>();
            anim.Play("idle");
		}
		
		/// <summary>
		/// 更新
		/// </summary>
		void Update ()
        {
            // Nothing runs while the timer is zero or negative, so a finished sequence stays idle
            // until a button sets a new timer.
            if (timer > 0)
            {
                timer -= Time.deltaTime;

                // The timer has already been decremented, so "timer < 0" in each branch means this
                // frame crossed the end of the current phase.
                switch (mode)
                {
                    case Mode.ControlBullet:
                        // Moves along the projectile's local right axis at 100 units per second,
                        // scaled by frame time; at 60 fps each frame moves about 1.67 units.
                        bullet.transform.position += bullet.transform.right * 100 * Time.deltaTime;
                        if (timer < 0)
                        {
                            // The projectile is destroyed after the 5 seconds set in ThrowBullet,
                            // and mode None with a negative timer stops further updates.
                            Destroy(bullet);
                            bullet = null;
                            mode = Mode.None;
                        }
                        break;
                    case Mode.ControlBlade:
                        // Same motion and cleanup as the bullet branch, applied to the blade
                        // spawned by ThrowBlade.
                        bullet.transform.position += bullet.transform.right * 100 * Time.deltaTime;
                        if (timer < 0)
                        {
                            Destroy(bullet);
                            bullet = null;
                            mode = Mode.None;
                        }
                        break;
                    case Mode.PrepareBullet:
                        if (timer < 0)
                        {
                            // ThrowBullet resets the timer to 5 and switches to ControlBullet, so
                            // flight begins on the next frame.
                            ThrowBullet();
                        }
                        break;
                    case Mode.PrepareBlade:
                        if (timer < 0)
                        {
                            ThrowBlade();
                        }
                        break;
                    case Mode.PrepareTackle:
                        if (timer < 0)
                        {
                            // TackleImpact sets mode None and leaves the timer negative, which
                            // ends the sequence.
                            TackleImpact();
                        }
                        break;
                }
            }
		}

		/// <summary>
		/// Draws a row of 100×100 buttons starting at x=10 in steps of 100. Each click calls its
		/// action at once, so an attack pressed mid-sequence overwrites timer and mode.
		/// </summary>
		void OnGUI()
		{
			if (GUI.Button(new Rect(10, 10, 100, 100), "Bullet"))
			{
                DoPrepareBullet();
			}
			if (GUI.Button(new Rect(110, 10, 100, 100), "Blade"))
			{
				DoPrepareBlade();
			}
			if (GUI.Button(new Rect(210, 10, 100, 100), "Tackle"))
			{
				DoPrepareTackle();
			}
			if (GUI.Button(new Rect(310, 10, 100, 100), "Death"))
			{
				DoDeath();
			}
			if (GUI.Button(new Rect(410, 10, 100, 100), "Alive"))
			{
				DoAlive();
			}
			if (GUI.Button(new Rect(510, 10, 100, 100), "Damage"))
			{
				DoDamage();
			}
			if (GUI.Button(new Rect(610, 10, 100, 100), "Intro"))
			{
				DoIntro();
			}
		}

		void DoIntro()
		{
			// CrossFade blends into the intro clip, and PlayQueued returns to idle once it ends.
			anim.CrossFade("intro");
            anim.PlayQueued("idle");
			var aura = Instantiate(introEffectPrefab);
			aura.transform.position = monster.transform.position;
			// Multiplying by an identity rotation keeps the monster's facing unchanged.
			aura.transform.rotation = monster.transform.rotation * Quaternion.Euler(0,0,0);
			aura.transform.localScale = Vector3.one;
			var ps = aura.GetComponentsInChildren<ParticleSystem>();
			foreach (var particle in ps)
			{
				// Stop followed by Play restarts each particle system from its beginning, even if
				// the prefab already started on creation.
				particle.Stop();
				particle.Play();
			}
		}

		void DoPrepareBlade()
		{
			anim.CrossFade("skill_attack1");
            anim.PlayQueued("idle");
            // Converts frames to seconds at 30 frames per second; the default 65 gives 65/30 ≈
            // 2.17 s before ThrowBlade fires.
            timer = bladeFrame * 1f/30f;
            mode = Mode.PrepareBlade;
			var aura = Instantiate(bladeAuraPrefab);
			aura.transform.position = effBladeAuraNode.transform.position;
            // The aura faces opposite the node, turned 180 degrees about Y.
            aura.transform.rotation = effBladeAuraNode.transform.rotation * Quaternion.Euler(0,180,0);
			aura.transform.localScale = Vector3.one;
			// Parenting after setting the world position and rotation keeps the aura where it was
			// placed, while letting it follow the head as the animation moves it.
			aura.transform.parent = effBladeAuraNode.transform;
			var ps = aura.GetComponentsInChildren<ParticleSystem>();
			foreach (var particle in ps)
			{
				particle.Stop();
				particle.Play();
			}
		}

		void ThrowBlade()
		{
			// The blade flies for 5 seconds before Update destroys it.
			timer = 5;
            mode = Mode.ControlBlade;
			bullet = Instantiate(bladeBulletPrefab);
            // The blade starts at the monster root, not at the aura node, and takes the monster's
            // rotation, which sets the direction of its right-axis motion.
            bullet.transform.position = monster.transform.position;
            bullet.transform.rotation = monster.transform.rotation;
			bullet.transform.localScale = Vector3.one;
			var ps = bullet.GetComponentsInChildren<ParticleSystem>();
			foreach (var particle in ps)
			{
				particle.Stop();
				particle.Play();
			}
		}
		
		void DoPrepareBullet()
		{
			// No animation plays for this attack; only the muzzle flash appears, and the
			// projectile follows after the 0.5 s delay below.
			var muzzle = Instantiate(bulletMuzzlePrefab);
			muzzle.transform.position = effBulletNode.transform.position;
            muzzle.transform.rotation = effBulletNode.transform.rotation * Quaternion.Euler(0, 180, 0);
			muzzle.transform.localScale = Vector3.one;
			var ps = muzzle.GetComponentsInChildren<ParticleSystem>();
			foreach (var particle in ps)
			{
				particle.Stop();
				particle.Play();
			}

            timer = 0.5f;
            mode = Mode.PrepareBullet;
		}
		
		void ThrowBullet()
		{
			timer = 5;
            mode = Mode.ControlBullet;
			bullet = Instantiate(bulletPrefab);
			bullet.transform.position = effBulletNode.transform.position;
            // The bullet inherits the node's rotation, which fixes the right-axis direction it
            // travels in Update.
            bullet.transform.rotation = effBulletNode.transform.rotation;
			bullet.transform.localScale = Vector3.one;
			var ps = bullet.GetComponentsInChildren<ParticleSystem>();
			foreach (var particle in ps)
			{
				particle.Stop();
				particle.Play();
			}
		}

		void DoPrepareTackle()
		{
			anim.CrossFade("skill_attack2");
            anim.PlayQueued("idle");
            // Same frame-to-second conversion as the blade: 65 frames ≈ 2.17 s until TackleImpact.
            timer = tackleFrame * 1f/30f;
            mode = Mode.PrepareTackle;
			var aura = Instantiate(tackleAuraPrefab);
			aura.transform.position = effTackleAuraNode.transform.position;
			aura.transform.rotation = effTackleAuraNode.transform.rotation;
			// Parenting to the monster root keeps the aura on the body while it moves.
			aura.transform.parent = effTackleAuraNode.transform;
			var ps = aura.GetComponentsInChildren<ParticleSystem>();
			foreach (var particle in ps)
			{
				particle.Stop();
				particle.Play();
			}
		}

		void TackleImpact()
		{
            mode = Mode.None;
			// The impact is not parented, so it stays where the monster stood when the timer
			// expired.
			var impact = Instantiate(tackleImpactPrefab);
			impact.transform.position = monster.transform.position;
			impact.transform.rotation = monster.transform.rotation;
			var ps = impact.GetComponentsInChildren<ParticleSystem>();
			foreach (var particle in ps)
			{
				particle.Stop();
				particle.Play();
			}
		}
		
		void DoDeath()
		{
			// No idle is queued, so the death pose holds until Alive or another action blends away
			// from it.
			anim.CrossFade("death");
			var effect = Instantiate(deathEffectPrefab);
			effect.transform.position = monster.transform.position;
			effect.transform.localScale = Vector3.one;
			effect.transform.rotation = monster.transform.rotation;
			var ps = effect.GetComponentsInChildren<ParticleSystem>();
			foreach (var particle in ps)
			{
				particle.Stop();
				particle.Play();
			}
		}
		
		void DoAlive()
		{
			// Only the animation returns to idle; effects already spawned are left in place.
			anim.CrossFade("idle");
		}
		
		void DoDamage()
		{
			anim.CrossFade("damage");
            // Idle resumes automatically once the damage clip ends.
            anim.PlayQueued("idle");
			var damage = Instantiate(damagePrefab);
			damage.transform.position = monster.transform.position;
			damage.transform.localScale = Vector3.one;
			damage.transform.rotation = monster.transform.rotation;
			var ps = damage.GetComponentsInChildren<ParticleSystem>();
			foreach (var particle in ps)
			{
				particle.Stop();
				particle.Play();
			}
		}
	}
}

/*
 * Drives a test scene for another monster, where buttons play fire, breath, death, revival, intro
 * and buff actions with their particle prefabs. Fire and buff wait out a delay through the shared
 * timer and mode before Update spawns their effects. Update destroys the fire projectile and the
 * breath effect once their 5-second timer expires. Start must resolve the weapon and buff nodes
 * and the Animation before any button is used. The single bullet field holds either the flying
 * projectile or the breath instance, so only one of them is tracked at a time.
 */
using UnityEngine;

namespace ValreLio
{
	/// <summary>
	/// 汎用ボスチェック用
	/// </summary>
	public class Monster06Check : MonoBehaviour
	{
	    /// <summary>
	    /// ThrowBullet and BufStart are delay states that trigger spawning, while Bullet and Breath
	    /// are lifetime states that end by destroying the tracked instance.
	    /// </summary>
	    enum Mode
	    {
	        None,
	        Bullet,
	        Breath,
	        ThrowBullet,
            BufStart,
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
	    /// ブレス時のプレハブ
	    /// </summary>
	    public GameObject breathPrefab;

	    /// <summary>
	    /// 発射口エフェクトプレハブ
	    /// </summary>
	    public GameObject muzzlePrefab;

	    /// <summary>
	    /// 死亡時のプレハブ
	    /// </summary>
	    public GameObject deathEffectPrefab;

	    /// <summary>
	    /// バフオーラエフェクト
	    /// </summary>
	    public GameObject bufAuraEffectPrefab;

	    /// <summary>
	    /// バフ開始エフェクト
	    /// </summary>
	    public GameObject bufStartEffectPrefab;

	    /// <summary>
	    /// バフ継続エフェクト
	    /// </summary>
	    public GameObject bufLoopEffectPrefab;

	    /// <summary>
	    /// エフェクトのノード位置
	    /// </summary>
	    Transform effNode;

	    /// <summary>
	    /// モンスターのアニメーション
	    /// </summary>
	    Animation anim;

	    /// <summary>
	    /// バレットのインスタンス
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
	    /// バフのエフェクト位置
	    /// </summary>
	    Transform effBufNode;

		/// <summary>
		/// 初期化
		/// </summary>
		void Start ()
        {
            // Both nodes must exist at these paths in the model, because Find returns null
            // otherwise.
            effNode = monster.transform.Find("root/j_kosi/weapon_l");
			effBufNode = monster.transform.Find("root/j_kosi/j_mune/_shipobj_01_");
            anim = monster.GetComponentInChildren<Animation>();
            anim.Play("idle");
		}
		
		/// <summary>
		/// 更新
		/// </summary>
		void Update ()
        {
            // A timer of zero or below means no timed action is running.
            if (timer > 0)
            {
                timer -= Time.deltaTime;

                switch (mode)
                {
                    case Mode.Bullet:
                        // This projectile travels along its local forward axis at 100 units per
                        // second, scaled by frame time.
                        bullet.transform.position += bullet.transform.forward * 100 * Time.deltaTime;
                        if (timer < 0)
                        {
                            Destroy(bullet);
                            bullet = null;
                            mode = Mode.None;
                        }
                        break;
                    case Mode.Breath:
                        // The breath never moves on its own; it stays attached to the weapon node
                        // until its 5 seconds run out.
                        if (timer < 0)
                        {
                            Destroy(bullet);
                            bullet = null;
                            mode = Mode.None;
                        }
                        break;
                    case Mode.ThrowBullet:
                        if (timer < 0)
                        {
                            // ThrowBullet sets the timer to 5 and switches to Bullet, so the
                            // flight starts on the next frame.
                            ThrowBullet();
                        }
                        break;
                    case Mode.BufStart:
                        if (timer < 0)
                        {
                            BufStart();
                        }
                        break;
                }
            }
		}

		/// <summary>
		/// Buttons are 100×100 pixels, placed from x=10 in steps of 100, and each click starts its
		/// action immediately.
		/// </summary>
		void OnGUI()
		{
			if (GUI.Button(new Rect(10, 10, 100, 100), "Fire"))
			{
				DoFire();
			}
			if (GUI.Button(new Rect(110, 10, 100, 100), "Breath"))
			{
				DoBreath();
			}
			if (GUI.Button(new Rect(210, 10, 100, 100), "Death"))
			{
				DoDeath();
			}
			if (GUI.Button(new Rect(310, 10, 100, 100), "Alive"))
			{
				DoAlive();
			}
			if (GUI.Button(new Rect(410, 10, 100, 100), "Intro"))
			{
				DoIntro();
			}
			if (GUI.Button(new Rect(510, 10, 100, 100), "Buf"))
			{
				DoBuf();
			}
		}
		
		void DoFire()
		{
			anim.CrossFade("skill_attack2");
            anim.PlayQueued("idle");
            // The projectile spawns 1.06 seconds into the attack animation.
            timer = 1.06f;
            mode = Mode.ThrowBullet;
		}
		
		void ThrowBullet()
		{
			timer = 5;
            mode = Mode.Bullet;
			bullet = Instantiate(bulletPrefab);
			bullet.transform.position = effNode.transform.position;
            // The projectile takes the weapon node's rotation, which sets the forward direction it
            // flies in Update.
            bullet.transform.rotation = effNode.transform.rotation;
			bullet.transform.localScale = Vector3.one;
			var ps = bullet.GetComponentsInChildren<ParticleSystem>();
			foreach (var particle in ps)
			{
				particle.Stop();
				particle.Play();
			}

            var muzzle = Instantiate(muzzlePrefab);
            muzzle.transform.position = effNode.transform.position;
            // The muzzle shares the projectile's spawn point but faces the opposite way, turned
            // 180 degrees about Y.
            muzzle.transform.rotation = effNode.transform.rotation * Quaternion.Euler(0,180,0);
            muzzle.transform.localScale = Vector3.one;
            var ps2 = muzzle.GetComponentsInChildren<ParticleSystem>();
            foreach (var particle in ps2)
            {
                particle.Stop();
                particle.Play();
            }
		}
		
		void BufStart()
		{
		    // Clearing the mode ends the sequence, because Update has already taken the timer
		    // below zero.
		    mode = Mode.None;
			var start = Instantiate(bufStartEffectPrefab);
			start.transform.position = effBufNode.transform.position;
			start.transform.rotation = effBufNode.transform.rotation;
			// The start and loop effects are parented to the buff node so they move with the body.
			start.transform.parent = effBufNode.transform;
			var ps = start.GetComponentsInChildren<ParticleSystem>();
			foreach (var particle in ps)
			{
				particle.Stop();
				particle.Play();
			}

			{
				// A new loop instance is attached on every buff, and no field keeps a reference to
				// it.
				var loopAura = Instantiate(bufLoopEffectPrefab);
				loopAura.transform.position = effBufNode.transform.position;
				loopAura.transform.rotation = effBufNode.transform.rotation;
				loopAura.transform.parent = effBufNode.transform;
				var ps2 = loopAura.GetComponentsInChildren<ParticleSystem>();
				foreach (var particle in ps2)
				{
					particle.Stop();
					particle.Play();
				}
			}
		}

		void DoBreath()
		{
			anim.CrossFade("skill_attack1");
            anim.PlayQueued("idle");
			// The breath has no delay: the effect spawns at once, and the 5-second timer only
			// controls its lifetime.
			timer = 5;
            mode = Mode.Breath;
			bullet = Instantiate(breathPrefab);
			bullet.transform.position = effNode.transform.position;
			bullet.transform.localScale = Vector3.one;
			bullet.transform.rotation = effNode.transform.rotation;
			// Parenting to the weapon node makes the breath follow the weapon as the attack
			// animation plays.
			bullet.transform.parent = effNode.transform;
			var ps = bullet.GetComponentsInChildren<ParticleSystem>();
			foreach (var particle in ps)
			{
				particle.Stop();
				particle.Play();
			}
		}

		void DoDeath()
		{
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
			anim.CrossFade("idle");
		}
		
		void DoIntro()
		{
			// Play switches to the intro instantly instead of blending like the other actions.
			anim.Play("intro");
            anim.PlayQueued("idle");
		}
		
		void DoBuf()
		{
			anim.CrossFade("skill_support");
            anim.PlayQueued("idle");
            // Delay in seconds before BufStart spawns the start and loop effects, while the aura
            // below plays during the wait.
            timer = 1.7333333f;
            mode = Mode.BufStart;

			var aura = Instantiate(bufAuraEffectPrefab);
			aura.transform.position = effBufNode.transform.position;
			aura.transform.rotation = effBufNode.transform.rotation;
			aura.transform.parent = effBufNode.transform;
			var ps = aura.GetComponentsInChildren<ParticleSystem>();
			foreach (var particle in ps)
			{
				particle.Stop();
				particle.Play();
			}
		}
    }
}

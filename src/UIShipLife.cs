/*
 * Shows one player's ship HP as a gauge. When damage arrives, the displayed value drains from the
 * HP before the hit to the current HP over the length of the damage animation, following
 * decreaseSpeed. SetHP binds the gauge to the game parameters' life entry for playerType and
 * enables Update. Init subscribes to HP change events, which restart the drain and move the hit
 * effect to where the gauge stood before the hit.
 */
using UnityEngine;

public class UIShipLife : BtlUIComponent
{
	public BtlGauge lifeGauge;

	public UILabel lifeNumber;

	public Animation animDamaged;

	public GameObject effDamaged;

	public PLAYER_TYPE playerType;

	public AnimationCurve decreaseSpeed;

	public UILabel m_name_label;

	private ParticleSystem[] particleDameged;

	private UISprite sprGauge;

	private bool enableEffect;

	private float duration;

	private LifePoint refCrntLife;

	private LifePoint beforeDamagedLife;

	private float dispLife;

	private Vector3 gaugeStart;

	private Vector3 gaugeEnd;

	private float decreasingTime;

	private bool initialized;

	private void Awake()
	{
		if (effDamaged != null)
		{
			particleDameged = effDamaged.GetComponentsInChildren<ParticleSystem>(includeInactive: true);
		}
		duration = 1f;
		if (animDamaged != null)
		{
			// The damage effect needs both the animation and its particle systems; without them,
			// HP changes only redraw the gauge.
			enableEffect = particleDameged != null;
			duration = animDamaged["HPGaugeDamage"].length;
		}
		UISprite gaugeSprite = lifeGauge.GetComponent<UISprite>();
		if (gaugeSprite != null)
		{
			// NGUI returns the sides as left, top, right, bottom, so these are the gauge's left
			// and right edge points in its local space.
			Vector3[] sides = gaugeSprite.GetSides(gaugeSprite.transform);
			gaugeStart = sides[0];
			gaugeEnd = sides[2];
			sprGauge = gaugeSprite;
		}
		initialized = false;
	}

	public override void Init()
	{
		BtlMain.GetBtlMain().m_game_param.eventHPChanged += OnHpChanged;
	}

	public void SetHP()
	{
		GameParam game_param = BtlMain.GetBtlMain().m_game_param;
		refCrntLife = game_param.m_ship_hps[(int)playerType];
		ApplyGauge(refCrntLife.m_hp, refCrntLife.m_max_hp);
		beforeDamagedLife = new LifePoint();
		beforeDamagedLife.m_hp = refCrntLife.m_hp;
		beforeDamagedLife.m_max_hp = refCrntLife.m_max_hp;
		dispLife = refCrntLife.m_hp;
		initialized = true;
		BtlStartPlayerData playerData = BtlMain.GetBtlMain().m_start_data.player_data[(int)playerType];
		m_name_label.text = playerData.name;
	}

	private void OnDestroy()
	{
		BtlMain.GetBtlMain().m_game_param.eventHPChanged -= OnHpChanged;
	}

	public override void Exec()
	{
	}

	private void Update()
	{
		if (!initialized)
		{
			return;
		}
		if (animDamaged != null && animDamaged.isPlaying)
		{
			// Forces a redraw while the damage animation is moving the sprite.
			sprGauge.MarkAsChanged();
		}
		if (0f < decreasingTime)
		{
			decreasingTime -= Time.deltaTime;
			decreasingTime = Mathf.Clamp(decreasingTime, 0f, decreasingTime);
			// time runs from 1 down to 0 as the countdown ends. Example: HP of 100 before the hit,
			// current HP of 60 and a curve value of 0.5 display ceil(80) = 80.
			float time = decreasingTime / duration;
			float rate = decreaseSpeed.Evaluate(time);
			dispLife = (float)(beforeDamagedLife.m_hp - refCrntLife.m_hp) * rate + (float)refCrntLife.m_hp;
			dispLife = Mathf.CeilToInt(dispLife);
			ApplyGauge((int)dispLife, refCrntLife.m_max_hp);
		}
		else
		{
			// Once the drain ends, the stored HP from before the hit catches up, so the next hit
			// starts from the current HP.
			beforeDamagedLife.m_hp = refCrntLife.m_hp;
		}
	}

	private void OnHpChanged(PLAYER_TYPE changedType)
	{
		if (playerType != changedType)
		{
			return;
		}
		if (enableEffect)
		{
			StartDamagedEffect();
		}
		else
		{
			ApplyGauge(refCrntLife.m_hp, refCrntLife.m_max_hp);
		}
	}

	public void ApplyGauge(float crntLife, float maxLife)
	{
		float ratio = crntLife / maxLife;
		lifeGauge.SetAmount(ratio, 0f, 0f);
	}

	private void StartDamagedEffect()
	{
		animDamaged.Play("HPGaugeDamage");
		if (particleDameged != null)
		{
			foreach (ParticleSystem particleSystem in particleDameged)
			{
				particleSystem.Play();
			}
		}
		// Places the effect along the gauge between its left and right edge points, at the ratio
		// of the life before the hit.
		Vector3 offset = gaugeEnd - gaugeStart;
		offset *= beforeDamagedLife.GetRatio();
		effDamaged.transform.localPosition = gaugeStart + offset;
		// A hit during an unfinished drain restarts it from the value currently displayed, not
		// from the older HP before the earlier hit.
		if (0f < decreasingTime)
		{
			beforeDamagedLife.m_hp = (int)dispLife;
		}
		decreasingTime = duration;
	}
}

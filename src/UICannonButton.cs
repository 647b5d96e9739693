/*
 * Drives a battle cannon button that shows the remaining shot count, plays a fire effect and
 * animation when a shot is used, and shows reload progress. Init sets the index and starting
 * count. Use spends one shot and enters reloading. An outside caller then feeds SetReloadSecRatio,
 * which fills the timer sprite and makes the button active again once reload completes.
 * AddBulletNum adds shots one at a time through a coroutine and restores the same number on the
 * player's mothership cannon manager. Awake has to run first, because it builds animFireState and
 * collects the child buttons.
 */
using UnityEngine;
using System.Collections;
using System;

public class UICannonButton : UISelectButton
{
	public const string ICON_ASSET_BUNDLE = "UI/Battle/Cannons/";

	public UISprite reloadTimer;
	public UILabel labelBulletNum;
	public AnimationClip animFire;
	public ParticleSystem effFire;
	public UIWidget reloadingEffect;

	public bool IsReloading {
		get;
		private set;
	}
	public int BulletNum {
		get;
		private set;
	}
	public int Index {
		get;
		private set;
	}
	public Color m_disableColor;
	public GameObject m_selected_obj;

	// Animation
	private AnimationState animFireState;
	private UIButton[] buttons;

	const string anim_name_reload = "BattleCannonReload";
	const string anim_name_shoot = "BattleCannonShoot";
	const string anim_name_reload_stay = "BattleCannonReloadStay";
	/// <summary>
	/// Indexed by ANIM_NAME values, so the array order must match the enum order: RELOAD=0 gives
	/// the reload clip, SHOOT=1 the shoot clip, RELOAD_STAY=2 the stay clip.
	/// </summary>
	static readonly string[] anim_name = { anim_name_reload, anim_name_shoot, anim_name_reload_stay };


	enum ANIM_NAME
	{
		RELOAD = 0,
		SHOOT,
		RELOAD_STAY,
	};

	protected override void Awake()
	{
		base.Awake();

		if (effFire != null) {
			effFire.playOnAwake = false;
		}
		if (animFire != null) {
			// The fire clip is registered under its own name on layer 10 with Blend, so it plays
			// over the reload or stay clips without stopping them. WrapMode.Once makes it run a
			// single time for each Use.
			anim.AddClip (animFire, animFire.name);

			animFireState = anim [animFire.name];
			animFireState.layer = 10;
			animFireState.blendMode = AnimationBlendMode.Blend;
			animFireState.wrapMode = WrapMode.Once;
		}
		if (reloadingEffect != null) {
			reloadingEffect.gameObject.SetActive (false);
		}
		// The reload fill stays hidden until SetReloadSecRatio gets a ratio below the finished
		// value.
		reloadTimer.enabled = false;

		buttons = GetComponentsInChildren<UIButton>();

		BulletNum = 0;
	}

	public void Load(int id, string icon_name)
	{
	}
	protected override void OnDestroy() {
		base.OnDestroy();
	}

	public void Init(int index, int num)
	{
		Index = index;
		BulletNum = num;

		m_selected_obj.SetActive(false);

		if(labelBulletNum != null)
			labelBulletNum.text = BulletNum.ToString();
	}

	protected override void SetActive(bool sw)
	{
		base.SetActive (sw);
	}

	public void AddBulletNum(int add)
	{
		StartCoroutine (BulletAddAnim (add));
	}
	/// <summary>
	/// Each pass plays the reload clip, adds one shot, recovers one cannon on the player's
	/// mothership, updates the label and waits 0.2 s. For example, AddBulletNum(3) takes about 0.6
	/// s to raise the count by 3. A num of 0 or less does nothing.
	/// </summary>
	IEnumerator BulletAddAnim(int num)
	{
		for(int i=0; i<num; i++) {
			anim.Play(anim_name[(int)ANIM_NAME.RELOAD]);

			// 砲弾の増加
			BulletNum++;
			BtlMain.GetBtlMain().GetMotherShip(PLAYER_TYPE.PLAYER).GetShipCannonManager().RecoverCannon(1);

			if(labelBulletNum != null)
				labelBulletNum.text = BulletNum.ToString();

			SeManager.PlaySE ("BTL_42");
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Restarts the fire animation from time 0 at full weight. If this was the last shot, the count
	/// is clamped to 0 and reloading is cleared, so the button stays inactive with nothing to
	/// reload. For example, BulletNum 1 becomes 0, with IsReloading false and IsActive false.
	/// </summary>
	public void Use()
	{
		IsActive = false;
		IsSelected = false;
		IsReloading = true;

		if (effFire != null) {
			effFire.Play(true);
		}
		if (animFire != null) {
			animFireState.normalizedTime = 0.0f;
			animFireState.enabled = true;
			animFireState.weight = 1.0f;
		}

		// リロード
		BulletNum--;

		if (BulletNum <= 0) {
			BulletNum = 0;
			IsReloading = false;
			IsSelected = false;
			IsActive = false;
		}

		if(labelBulletNum != null)
			labelBulletNum.text = BulletNum.ToString();
	}

	/// <summary>
	/// The input is inverted before use: 0.25 gives fillAmount 0.75, and an input of 0 or less
	/// counts as finished. The early return means a cannon with no shots never becomes active here.
	/// </summary>
	public void SetReloadSecRatio(float ratio)
	{
		// リロード中なら確認
		if (BulletNum <= 0) {
			return;
		}
		ratio = 1.0f - ratio;
		reloadTimer.fillAmount = ratio;
		if (1.0f <= ratio) {
			// The reload clip and the white tint apply only when leaving the reloading state, so
			// repeated calls after the reload finishes don't restart the clip.
			if (IsReloading) {
				if (anim.GetClip (anim_name_reload)) {
					anim.Stop ();
					anim.Play (anim_name_reload);
				}
				sprite.color = Color.white;
			}
			IsReloading = false;
			IsActive = true;
			reloadTimer.enabled = false;
			if (reloadingEffect != null) {
				if (reloadingEffect.gameObject.activeSelf)
					reloadingEffect.gameObject.SetActive (false);
			}
		} else {
			IsReloading = true;
			IsActive = false;
			reloadTimer.enabled = true;
			sprite.color = m_disableColor;
			if (reloadingEffect != null) {
				// Checking activeSelf makes the tween start once per reload rather than on every
				// call.
				if (reloadingEffect.gameObject.activeSelf == false) {
					reloadingEffect.gameObject.SetActive (true);
					BtlUI.PlayTween(reloadingEffect.gameObject);
				}
			}

			// 通常待機に移行
			if (!anim.isPlaying) {
				var anim_clip = anim.GetClip(anim_name[(int)ANIM_NAME.RELOAD_STAY]);
				if (anim_clip != null)
				{
					anim[anim_name[(int)ANIM_NAME.RELOAD_STAY]].time = 0.0f;
					anim.Play(anim_name_reload_stay);
				}
			}
		}
	}

	protected override void OnClick()
	{
	}

	/// <summary>
	/// Hides the reload visuals and leaves the button inactive, without changing BulletNum or the
	/// sprite color.
	/// </summary>
	public void ReloadOff(){
		IsReloading = false;
		IsActive = false;
		reloadTimer.enabled = false;
		if (reloadingEffect != null) {
			if (reloadingEffect.gameObject.activeSelf)
				reloadingEffect.gameObject.SetActive (false);
		}
	}

	public void SetDisable()
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			// Buttons that are already disabled are skipped. Each one that changes also tints the
			// count label with that button's disabled color.
			if (buttons[i].state != UIButtonColor.State.Disabled)
			{
				buttons[i].SetState(UIButtonColor.State.Disabled, true);
				labelBulletNum.color = buttons[i].disabledColor;
			}
		}
	}
}

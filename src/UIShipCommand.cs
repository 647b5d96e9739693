/*
 * Drives the player's single cannon button in battle. Init loads the button's icon, reload ratio
 * and remaining shots from the mother ship's first cannon operator. Exec updates the reload ratio
 * each frame and reselects the button when nothing is selected and it is not reloading. Bullets
 * earned elsewhere arrive through AddBullet, which flies an effect from the broken ship's screen
 * position to movingBulletDest and credits the cannon when the tween ends. Init must run before
 * Exec or AddBullet, since it sets mother_ship, movingBullet and the localized label text.
 */
using UnityEngine;

public class UIShipCommand : BtlUIComponent
{
	private const int BUTTON_GROUP = 0;

	private const int BUTTON_COUNT = 1;

	private const int BUTTON_IDX = 0;

	public GameObject m_lock_obj;

	public GameObject buttonPrefab;

	public GameObject movingBulletPrefab;

	public Transform movingBulletDest;

	public UILabel labelBulletGet;

	public Transform hideRoot;

	public UICannonButton cannon_btn;

	public Ship mother_ship;

	private string defBulletGetTxt;

	private GameObject movingBullet;

	/// <summary>
	/// Bullets requested but not yet credited; AddBullet folds them into the next request, so the
	/// total still includes a flight that is in progress.
	/// </summary>
	private int m_add_remain_shot_req;

	public int shipMoveModeReloadSec = 2;

	/// <summary>
	/// True only while the mother ship exists, is alive and the cannon button is selected.
	/// </summary>
	public bool IsSelected
	{
		get
		{
			if (mother_ship != null && mother_ship.IsLive() && cannon_btn.IsSelected)
			{
				return true;
			}
			return false;
		}
	}

	public bool IsBulletZero => cannon_btn.BulletNum <= 0;

	public bool IsBulletReloading => cannon_btn.IsReloading;

	/// <summary>
	/// Returns index 0 for the one cannon button when it is selected, otherwise -1, which Exec
	/// treats as nothing selected.
	/// </summary>
	public int SelectedIndex
	{
		get
		{
			if (IsSelected)
			{
				return BUTTON_IDX;
			}
			return -1;
		}
	}

	private void Awake()
	{
		// A negative inspector value is clamped to zero.
		if (shipMoveModeReloadSec < 0)
		{
			shipMoveModeReloadSec = 0;
		}
	}

	public override void Init()
	{
		mother_ship = BtlMain.GetBtlMain().GetMotherShip(PLAYER_TYPE.PLAYER);
		ShipCannonOperator[] operators = mother_ship.GetShipCannonManager().Operator;
		int cannonID = operators[0].CannonID;
		ClShipCannonData data = DataTableManager.GetData<ClShipCannonData>(cannonID);
		cannon_btn.Load(cannonID, $"UI/Battle/Cannons/{data.ui_icon}");
		cannon_btn.group = BUTTON_GROUP;
		// The timer ratio of cannon 0 drives the button's reload display.
		cannon_btn.SetReloadSecRatio(mother_ship.GetShipCannonManager().GetCannonTimerRatio(0));
		cannon_btn.IsActive = false;
		cannon_btn.Init(BUTTON_IDX, operators[0].ShotRemain);
		if (movingBulletPrefab != null)
		{
			movingBullet = Object.Instantiate<GameObject>(movingBulletPrefab);
			movingBullet.transform.parent = BtlUI.Instance.transform;
			movingBullet.transform.localPosition = Vector3.zero;
			movingBullet.transform.localScale = Vector3.one;
			movingBullet.SetActive(false);
		}
		if (labelBulletGet != null)
		{
			defBulletGetTxt = Localization.Get("BTL_MSG_BULLET_GET");
			labelBulletGet.gameObject.SetActive(false);
		}
		if (hideRoot != null)
		{
			foreach (UITweener tweener in hideRoot.GetComponents<UITweener>())
			{
				tweener.ResetToBeginning();
			}
		}
		UISelectButton.eventSelectionChanged += OnSelectionChanged;
		m_add_remain_shot_req = 0;
		SetLock();
	}

	private void OnDestroy()
	{
		UISelectButton.eventSelectionChanged -= OnSelectionChanged;
	}

	public override void Exec()
	{
		BtlPlayer btlPlayer = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER);
		Ship ship = BtlMain.GetBtlMain().GetShip(btlPlayer.m_index, 0);
		// Slide-in runs before the spawn check, so the UI can appear even before the ship has
		// spawned.
		SlideInUI();
		if (!ship.IsSpawned())
		{
			return;
		}
		// A dead ship stops any running reload and disables the button.
		if (!ship.IsLive())
		{
			if (cannon_btn.IsReloading)
			{
				cannon_btn.ReloadOff();
			}
			cannon_btn.SetDisable();
		}
		else
		{
			cannon_btn.SetReloadSecRatio(ship.GetShipCannonManager().GetCannonTimerRatio(0));
			// Reselection happens only when the button is idle, and SetCannonButtonSelected also
			// requires the button to be active.
			if (SelectedIndex == -1 && !cannon_btn.IsReloading)
			{
				SetCannonButtonSelected();
			}
		}
	}

	public bool UseSelected()
	{
		if (!cannon_btn.IsSelected)
		{
			return false;
		}
		cannon_btn.Use();
		return true;
	}

	public void AddBullet(int num, Vector3 brokenShipObjPos)
	{
		if (movingBulletDest == null)
		{
			return;
		}
		// Example: with 2 bullets pending, a new request for 3 gives num 5, which is stored as
		// pending and later credited in one go.
		num += m_add_remain_shot_req;
		m_add_remain_shot_req = num;
		Camera camera = BtlMain.GetBtlMain().m_btl_camera.m_camera;
		// Without a battle camera there is no flight: the bullets are credited and the label is
		// shown at once.
		if (!(camera != null))
		{
			AddBullet(num);
			AddBulletLabel(num);
			m_add_remain_shot_req = 0;
			return;
		}
		// The battle world position goes to screen space through the battle camera and then into
		// the UI camera's world space. z is zeroed so the effect sits on the UI plane.
		Vector3 position = camera.WorldToScreenPoint(brokenShipObjPos);
		position = UICamera.currentCamera.ScreenToWorldPoint(position);
		position.z = 0f;
		Vector3 dest = Vector3.zero;
		if (movingBulletDest != null)
		{
			dest = movingBulletDest.position;
		}
		movingBullet.transform.position = position;
		movingBullet.SetActive(true);
		movingBullet.GetComponent<Animation>().Play();
		foreach (ParticleSystem particleSystem in movingBullet.GetComponentsInChildren<ParticleSystem>())
		{
			particleSystem.Play();
		}
		TweenPosition tween = movingBullet.GetComponentInChildren<TweenPosition>();
		if (tween != null)
		{
			tween.worldSpace = true;
			tween.value = position;
			// The curve is saved before TweenPosition.Begin and restored after it, so the flight
			// keeps the curve set on the prefab. The flight lasts as long as the animation clip.
			AnimationCurve saved_curve = tween.animationCurve;
			TweenPosition.Begin(movingBullet, movingBullet.GetComponent<Animation>().clip.length, dest);
			tween.animationCurve = saved_curve;
			// Crediting waits until the tween finishes, and then the pending count is cleared.
			tween.SetOnFinished(delegate
			{
				AddBullet(num);
				AddBulletLabel(num);
				m_add_remain_shot_req = 0;
			});
		}
	}

	public void AddBulletLabel(int num)
	{
		if (labelBulletGet != null)
		{
			// The localized text is used as a format string, with the count as argument 0.
			labelBulletGet.text = string.Format(defBulletGetTxt, num);
			labelBulletGet.gameObject.SetActive(value: true);
			BtlUI.PlayMsgTween(labelBulletGet.gameObject);
		}
	}

	public void AddBullet(int num)
	{
		cannon_btn.AddBulletNum(num);
	}

	public void SetCannonButtonSelected()
	{
		if (cannon_btn.IsActive)
		{
			cannon_btn.IsSelected = true;
		}
	}

	private void OnSelectionChanged(UISelectButton obj)
	{
	}

	private void SlideInUI()
	{
		if (hideRoot != null)
		{
			if (BtlMain.GetBtlMain().m_mode != BATTLE_MODE.QUEST_BATTLE_WAIT)
			{
				return;
			}
			foreach (UITweener tweener in hideRoot.GetComponents<UITweener>())
			{
				tweener.enabled = true;
				tweener.PlayForward();
			}
		}
	}

	private void SetLock()
	{
		// The lock overlay is shown in GA battles and in replays; nothing in this class hides it
		// again.
		if (BtlMain.GetBtlMain().IsGABattle() || GameWork.s_btl_start_data.replay)
		{
			m_lock_obj.SetActive(value: true);
		}
	}
}

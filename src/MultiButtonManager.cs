/*
 * Manages slide-open menu buttons whose open and closed states come from one Animation clip played
 * forward or in reverse. Awake stores a static Instance, hides the listed objects and wires the
 * buttons. A click first closes everything and then opens the clicked button. While a menu is
 * open, UICamera.fallThrough points at this object, so an outside click reaches OnClick and closes
 * all.
 */
using System;
using System.Collections;
using UnityEngine;

public class MultiButtonManager : MonoBehaviour
{
	public static MultiButtonManager Instance { get; private set; }

	[SerializeField]
	private MultiButton multi_button_left;
	[SerializeField]
	private MultiButton multi_button_right;

	private MultiButton[] buttons;

	[SerializeField]
	private GameObject[] OnAwakeDeactiveGameObjects;

	[Serializable]
	public class MultiButton
	{
		[SerializeField]
		private Animation anim;
		[SerializeField]
		private UIButton button;
		[SerializeField]
		private UISprite icon;

		public bool isOpen;

		private System.Action<MultiButton> OnClick;

		public void Init(System.Action<MultiButton> onClick)
		{
			OnClick = onClick;

			EventDelegate.Add(button.onClick, OnButtonClick);
		}

		private void OnButtonClick()
		{
			if (OnClick != null)
				OnClick(this);
		}

		public Animation Anim { get { return anim; } }
		public UIButton Button { get { return button; } }
		public UISprite Icon { get { return icon; } }
	}

	void Awake()
	{
		Instance = this;

		foreach (GameObject go in OnAwakeDeactiveGameObjects)
		{
			go.SetActive(false);
		}

		// Only the right button is put in buttons, so IsPlaying, CloseAll and click handling never
		// touch multi_button_left.
		buttons = new[]{
			multi_button_right,
		};
		foreach (MultiButton btn in buttons)
		{
			btn.Init(OnClickButton);
		}
	}

	void OnClick()
	{
		CloseAll();
	}

	private void OnClickButton(MultiButton btn)
	{
		OnClickButton(btn, null);
	}

	private void OnClickButton(MultiButton btn, System.Action onFinished)
	{
		// Clicks are ignored while any button's clip is still playing.
		if (IsPlaying()) return;

		SeManager.PlaySelect();

		
		if(SimBannerList.Instance != null)
			SimBannerList.Instance.ForceClose();

		if (btn.isOpen)
		{
			CloseAll();
		}
		else
		{
			CloseAll();
			PlayAnim(btn, onFinished);

			UICamera.fallThrough = this.gameObject;
		}
	}


	private void PlayAnim(MultiButton btn, System.Action onFinished = null)
	{
		// isOpen is flipped before playing, so it names the target state. Opening plays from time
		// 0 at speed 1, and closing plays from the clip's end at speed -1.
		btn.isOpen = !btn.isOpen;

		string clipName = btn.Anim.clip.name;
		if (btn.isOpen)
		{
			// open

			btn.Anim[clipName].time = 0;
			btn.Anim[clipName].speed = 1;
		}
			else
		{
			// close

			btn.Anim[clipName].time = btn.Anim[clipName].length;
			btn.Anim[clipName].speed = -1;
		}
		btn.Anim.Play(clipName);

		if (onFinished != null)
		{
			StartCoroutine(WaitAnime(btn, onFinished));
		}
	}

	private IEnumerator WaitAnime(MultiButton btn, System.Action onFinished)
	{
		while (btn.Anim.isPlaying) yield return null;
		onFinished();
	}

	private bool IsPlaying()
	{
		foreach (MultiButton btn in buttons)
		{
			if (btn.Anim.isPlaying)
				return true;
		}
		return false;
	}

	public void ForceOpenRight(System.Action onFinished = null)
	{
		// Clearing isOpen first makes OnClickButton take the open branch even when the button is
		// already open.
		multi_button_right.isOpen = false;
		OnClickButton(multi_button_right, onFinished);
	}

	public void CloseAll()
	{
		foreach (MultiButton btn in buttons)
		{
			if (btn.isOpen)
				PlayAnim(btn, null);
		}

		// Once nothing is open, fall-through input goes back to the sim camera, or to the map
		// camera when there is no sim.
		if (SimMain.GetSimMain() != null)
		{
			UICamera.fallThrough = SimMain.GetSimMain().GetCamera.gameObject;
		}
		else {
			UICamera.fallThrough = 	SingletonBase<MapMain>.Instance.m_map_camera.gameObject;
		}

	}

	public MultiButton GetRightButton()
	{
		return multi_button_right;
	}
}

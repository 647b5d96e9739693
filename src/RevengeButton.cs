/*
 * Shows the revenge button from a league log entry in one of five states given by the Type codes.
 * Awake routes the button's click to eventRevenge subscribers. SetRevengeType either enables the
 * button, or disables it and shows a reason label. Clicking the reason label opens an OK-only
 * confirm dialog that explains the state.
 */
using System;
using UnityEngine;

/// <summary>
/// 外交官で使われるリベンジボタン
/// </summary>
public class RevengeButton : MonoBehaviour
{
	[SerializeField]
	private League.Type m_league_type;
	[SerializeField]
	private GameObject m_root;
	[SerializeField]
	private UIButton m_button;
	// 不可能表示
	[SerializeField]
	private ImpossibleText m_impossible_text;
	[SerializeField]
	private UIButtonLock_League m_league_lock;

	/// <summary>
	/// These codes are plain ints; a value outside 0 to 4 matches no case in SetRevengeType and
	/// leaves the display unchanged.
	/// </summary>
	public static class Type
	{
		//リベンジ可能
		public const int POSSIBLE = 0;
		//不可能
		public const int IMPOSSIBLE = 1;
		//リベンジ済み
		public const int REVENGED = 2;
		//防衛成功
		public const int DEFFENCE_SUCCESS = 3;
		//リベンジされた
		public const int REVENGE_ATTACKED = 4;
	}

	/// <summary>
	/// Raised only by a click on the enabled button; with no subscribers the click does nothing.
	/// </summary>
	public event System.Action eventRevenge;

	[Serializable]
	class ImpossibleText
	{
		/// <summary>
		/// Clears the reason text and drops any click handler left on the label.
		/// </summary>
		public void Init()
		{
			m_reason.text = string.Empty;
			m_lister.onClick = null;
		}

		public void SetActive(bool active)
		{
			m_reason.gameObject.SetActive(active);
		}

		public void SetReason(string text)
		{
			m_reason.text = text;
		}

		public void SetClickedEvent(Action action)
		{
			// The null check runs at click time, so a null action gives a label that ignores
			// clicks.
			m_lister.onClick = (GameObject obj) =>
	 		{
				if (action != null)
				{
					action();
				}
			};
		}

		[SerializeField]
		private UILabel m_reason;
		[SerializeField]
		private UIEventListener m_lister;
	}

	/// Monobehaviourライフサイクル

	#region

	void Awake()
	{
		//Exchange_buttonのイベントはいっつも設定するから初期に消去しておく
		m_button.onClick.Clear();
		// After the Clear, OnClicked_Revenge is the button's only onClick delegate.
		EventDelegate.Add(m_button.onClick, OnClicked_Revenge);
		m_impossible_text.Init();
	}

	#endregion

	/// 関数

	public void SetActive(bool is_active)
	{
		m_root.SetActive(is_active);
	}


	public void SetRevengeType(int revenge_type)
	{
		switch (revenge_type)
		{
			case Type.POSSIBLE:
				// Hides the reason label but leaves its last click handler in place.
				m_button.isEnabled = true;
				m_impossible_text.SetActive(false);
				// Despite its name, this is true when IsAggregating returns false, and that value
				// is passed to LockAggregate.
				bool is_aggregating = LeagueUtil.IsAggregating(m_league_type) == false;
				m_league_lock.LockAggregate(is_aggregating);
				break;
			case Type.IMPOSSIBLE:
				// Each disabled state follows the same order: set the click handler and the reason
				// text, then show the label.
				m_button.isEnabled = false;
				m_impossible_text.SetClickedEvent(OpenImpossibleDialog);
				m_impossible_text.SetReason(Localization.Get("LOG_REVENGE_IMPOSSIBLE"));
				m_impossible_text.SetActive(true);
				break;
			case Type.REVENGED:
				m_button.isEnabled = false;
				m_impossible_text.SetClickedEvent(OpenRevengedDialog);
				m_impossible_text.SetReason(Localization.Get("LOG_REVENGE_REVENGED"));
				m_impossible_text.SetActive(true);
				break;
			case Type.DEFFENCE_SUCCESS:
				m_button.isEnabled = false;
				m_impossible_text.SetClickedEvent(OpenDeffenceSuccessDialog);
				m_impossible_text.SetReason(Localization.Get("LOG_REVENGE_DEF_SUCCESS"));
				m_impossible_text.SetActive(true);
				break;
			case Type.REVENGE_ATTACKED:
				m_button.isEnabled = false;
				m_impossible_text.SetClickedEvent(OpenRenvegeAttackedDialog);
				m_impossible_text.SetReason(Localization.Get("LOG_REVENGE_REV_ATTACKED"));
				m_impossible_text.SetActive(true);
				break;
		}
	}

	/// イベント

	private void OnClicked_Revenge()
	{
		if (eventRevenge != null)
		{
			eventRevenge.Invoke();
		}
	}

	private void OpenImpossibleDialog()
	{
		OpenDialog(Localization.Get("LOG_REVENGE_IMPOSSIBLE_DIALOG_CONTEXT"));
	}


	private void OpenRevengedDialog()
	{
		OpenDialog(Localization.Get("LOG_REVENGE_REVENGED_DIALOG_CONTEXT"));
	}

	private void OpenDeffenceSuccessDialog()
	{
		OpenDialog(Localization.Get("LOG_REVENGE_DEF_SUCCESS_DIALOG_CONTEXT"));
	}

	private void OpenRenvegeAttackedDialog()
	{
		OpenDialog(Localization.Get("LOG_REVENGE_REV_ATTACKED_DIALOG_CONTEXT"));
	}

	private void OpenDialog(string context)
	{
		// Confirm dialog with only an OK button; the text is left-aligned and the dialog sits at
		// the centre of the dialog panel.
		DialogMessage.Open(
			 DialogBase.Type.Confirm, context, null, Localization.Get("DIALOG_BUTTON_OK"), null, null, null,
			 NGUIText.Alignment.Left, UIAnchor.Side.Center,
			 PANEL_TYPE.UI_DIALOG,
			 true
		);
	}

}

/*
 * Adds a viewing lock for replays on top of the server lock. Awake records whether the configured
 * feature is server-disabled. While it is, LockViewing does nothing and a click opens the
 * server-lock dialog. Otherwise LockViewing switches the lock visuals, collider and replay button,
 * and a click opens the replay-lock dialog.
 */
using UnityEngine;

public class UIButtonLock_Replay : UIButtonLock_ServerLock
{
	public Collider			enableColliderWhenLockedViewing;

	public UIButton			replayButton;

	bool					isServerLocked;	// "戦場再生"ボタンがサーバーロック中かどうか

	// -------------------------------------------------
	// unity event

	protected override void Awake()
	{
		base.Awake ();
		
		// Applies the server-lock visuals and reason text; the result is discarded because the
		// next line derives the same flag.
		base.IsLock ();
		this.isServerLocked = ! GameFunction.IsEnabled (this.type);
	}

	/// <summary>
	/// Overrides Start with an empty body, so the base class Start never runs for this component.
	/// </summary>
	protected override void Start ()
	{
	}


	// -------------------------------------------------

	public void LockViewing (bool locked)
	{
		// 「戦場再生」遊べるかどうか判定
		if ( isServerLocked ) return;	// サーバーロック中は再生できない

		if (this.activateChildrenWhenLock) 
		{
			this.activateChildrenWhenLock.gameObject.SetActive (locked);
		}
		if (this.enableColliderWhenLockedViewing) {
			this.enableColliderWhenLockedViewing.enabled = locked;
		}
		if (this.inactivateChildrenWhenLock) 
		{
			this.inactivateChildrenWhenLock.gameObject.SetActive (! locked);
		}
		
		if (this.lockReasonLabel != null) 
		{
			this.lockReasonLabel.text = Localization.Get ("REPLAY_LOCK");
		}

		if ( replayButton != null ) replayButton.isEnabled = !locked;
	}

	/// <summary>
	///「戦場再生」アクションデリゲート
	/// </summary>
	void OnClick()
	{
		if ( isServerLocked )
		{
			// サーバーロック中表示処理
			DialogMessage.Open( DIALOG_KIND.SERVER_LOCK );
		}
		else
		{
			// レプレイロック中表示処理
			DialogMessage.Open( DIALOG_KIND.REPLAY_LOCK ); 
		}
	}
}

/*
 * Base for tutorial phases: Begin subscribes the caller's completion callback to
 * eventTutorialDone, End raises it, and OnDestroy drops all subscribers. Subclasses override
 * Update, DummyCommunication and the reboot and fade-in hooks as they need.
 */
using System;

public abstract class TutorialPhaseBase
{
	/// <summary>
	/// Set through SetWaitForFadein; sequence phases hold off drama playback while it is true and
	/// clear it when the scene fade-in finishes.
	/// </summary>
	protected bool is_wait_fadein;

	public event Action eventTutorialDone;

	public virtual bool IsSyncConnection
	{
		get
		{
			return false;
		}
	}

	public abstract TutorialType TutorialType { get; }

	public abstract int PhaseNumber { get; }

	public void SetWaitForFadein(bool wait_for_fadein)
	{
		is_wait_fadein = wait_for_fadein;
	}

	public virtual void Begin(Action callbackDone)
	{
		// Callbacks accumulate: each Begin call adds one more subscriber, and End invokes all of
		// them.
		this.eventTutorialDone += callbackDone;
	}

	public virtual void End()
	{
		if (this.eventTutorialDone != null)
		{
			this.eventTutorialDone();
		}
	}

	public virtual void Update()
	{
	}

	public virtual void OnDestroy()
	{
		// Once the event is cleared, a later End invokes nothing.
		this.eventTutorialDone = null;
	}

	public virtual void SceneChangeFadeInDone()
	{
	}

	public virtual bool DummyCommunication(Type type, Action<bool, ServerWebResponse> callback)
	{
		return false;
	}

	public virtual void OnReboot()
	{
	}
}

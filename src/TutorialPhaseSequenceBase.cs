/*
 * Tutorial phase that loads a drama file, plays it once loading and any pending scene fade-in are
 * done, and ends when the drama finishes. Begin requests the load, and m_proc polls for it on each
 * Update. OnDramaLoadDone then creates the DramaPlayer and wires it to the subclass's
 * OnTutorialCommand and IsTutorialCommandDone, through which the player hands over commands and
 * waits on them. End destroys the player object before raising the completion event.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class TutorialPhaseSequenceBase : TutorialPhaseBase
{
	protected GameObject m_scene_object;

	private DramaPlayer m_drama_player;

	public bool m_is_drama_exist = true;

	private Procedure m_proc = new Procedure();

	protected abstract string DramaFilePath { get; }

	public bool IsDramaExist
	{
		get
		{
			return m_is_drama_exist;
		}
	}

	public override void Begin(Action callbackDone)
	{
		base.Begin(callbackDone);
		RequestDrama(DramaFilePath);
		// The scene object is taken from whatever scene is current when Begin runs, after the
		// drama request.
		m_scene_object = SceneManager.GetSceneObject(SceneManager.CurrentScene.name);
	}

	public override void SceneChangeFadeInDone()
	{
		is_wait_fadein = false;
		base.SceneChangeFadeInDone();
	}

	public override void OnReboot()
	{
		base.OnReboot();
		if (m_drama_player != null)
		{
			// OnDramaEnd is unsubscribed first, so ending the player here does not call End and
			// raise the done event.
			m_drama_player.eventFinished -= OnDramaEnd;
			m_drama_player.End();
		}
		// A reboot also clears the done event and the procedure through OnDestroy.
		OnDestroy();
	}

	public override void End()
	{
		if (m_drama_player != null)
		{
			Object.Destroy(m_drama_player.gameObject);
		}
		base.End();
	}

	protected void RequestDrama(string path)
	{
		SingletonBase<DramaDataManager>.Instance.Load(path, auto_instantiate: false);
		m_proc.FuncExec = WaitForDramaLoad;
	}

	protected void RequestDramaIfExist(string path)
	{
		SingletonBase<DramaDataManager>.Instance.LoadIfExist(path, auto_instantiate: false);
		m_proc.FuncExec = WaitForDramaLoadIfExist;
	}

	private void WaitForDramaLoadIfExist()
	{
		if (DramaDataManager.IsLoading || is_wait_fadein)
		{
			return;
		}
		// When the optional drama is missing, the phase ends at once and records this in
		// m_is_drama_exist.
		if (DramaDataManager.IsExist)
		{
			OnDramaLoadDone();
			m_proc.Func = null;
		}
		else
		{
			m_is_drama_exist = false;
			End();
		}
	}

	private void WaitForDramaLoad()
	{
		// Both the load and the fade-in flag are waited on, so after SetWaitForFadein(true)
		// playback waits until SceneChangeFadeInDone.
		if (!DramaDataManager.IsLoading && !is_wait_fadein)
		{
			OnDramaLoadDone();
			m_proc.Func = null;
		}
	}

	protected virtual void OnDramaLoadDone()
	{
		PlayDrama();
	}

	protected void PlayDrama()
	{
		// The drama was loaded with auto_instantiate false, so the player is created here, after
		// any setup the subclass does before calling this.
		m_drama_player = SingletonBase<DramaDataManager>.Instance.InstantiateDrama();
		m_drama_player.SetTutorialCallback(OnTutorialCommand, IsTutorialCommandDone);
		m_drama_player.eventFinished += OnDramaEnd;
		m_drama_player.letter_box_visible = false;
		// s_do_typing is static, so turning it off affects every DramaPlayer, not only this one.
		DramaPlayer.s_do_typing = false;
		UIManager.Unmanage(m_drama_player.gameObject);
	}

	private void OnDramaEnd()
	{
		End();
	}

	protected abstract void OnTutorialCommand(string param);

	protected abstract bool IsTutorialCommandDone();

	public override void Update()
	{
		base.Update();
		m_proc.Execute();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		m_proc.Func = null;
		// Update must not run after this, because it calls m_proc.Execute without a null check.
		m_proc = null;
	}

	protected void TutorialCommandWarning(string param)
	{
	}
}

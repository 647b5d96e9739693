/*
 * Intro phase tied to the "user_name_input" scene object: Begin caches its UserNameInputMain, and
 * Update ends the phase once that component's isDone is set, then starts in-app purchase
 * initialization.
 */
using System;
using UnityEngine;

public class TutorialInputName : TutorialPhaseBase
{
	private UserNameInputMain sceneMain;

	public override int PhaseNumber
	{
		get
		{
			return 13;
		}
	}

	public override TutorialType TutorialType
	{
		get
		{
			return TutorialType.Intro;
		}
	}

	public override void Begin(Action callbackDone)
	{
		GameObject sceneObject = SceneManager.GetSceneObject("user_name_input");
		// The scene object must already exist at Begin, because Update reads sceneMain without a
		// null check.
		sceneMain = sceneObject.GetComponent<UserNameInputMain>();
		base.Begin(callbackDone);
	}

	public override void Update()
	{
		base.Update();
		if (sceneMain.isDone)
		{
			// End raises the done callbacks before purchase initialization starts.
			End();
			SingletonBase<InAppPurchaseControl>.Instance.StartInitialize();
		}
	}
}

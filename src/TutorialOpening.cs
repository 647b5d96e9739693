/*
 * Intro phase bound to the "opening" scene object: Begin caches its OpeningMain, and Update ends
 * the phase when IsPlaying is false.
 */
using System;
using UnityEngine;

public class TutorialOpening : TutorialPhaseBase
{
	private OpeningMain sceneMain;

	public override int PhaseNumber
	{
		get
		{
			return 12;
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
		GameObject sceneObject = SceneManager.GetSceneObject("opening");
		// The opening scene object must exist at Begin, because Update reads sceneMain without a
		// null check.
		sceneMain = sceneObject.GetComponent<OpeningMain>();
		base.Begin(callbackDone);
	}

	public override void Update()
	{
		base.Update();
		if (!sceneMain.IsPlaying)
		{
			End();
		}
	}
}

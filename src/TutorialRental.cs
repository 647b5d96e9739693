/*
 * Defines an in-game tutorial phase that plays the sim_19 drama as phase 53 without handling any
 * commands.
 */
using UnityEngine;

//----------------------------------------------------------------------------
public class TutorialRental : TutorialPhaseSequenceBase
{
	//------------------------------------------------------------------------
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_19"; }
	}
	//------------------------------------------------------------------------
	public override int PhaseNumber
	{
		get { return 53; }
	}
	//------------------------------------------------------------------------
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	//------------------------------------------------------------------------
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	//------------------------------------------------------------------------
	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param);
	}
	//------------------------------------------------------------------------
	protected override bool IsTutorialCommandDone()
	{
		// Always true, so the drama never waits on a command, and each command is passed only to
		// TutorialCommandWarning.
		return true;
	}
}

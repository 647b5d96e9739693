/*
 * Defines an in-game tutorial phase that plays the rts_09 drama as phase 40 and takes no commands
 * of its own.
 */
using UnityEngine;

//----------------------------------------------------------------------------
public class TutorialRTSBossArea01 : TutorialPhaseSequenceBase
{
	//------------------------------------------------------------------------
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/rts_09"; }
	}
	//------------------------------------------------------------------------
	public override int PhaseNumber
	{
		get { return 40; }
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
		// Each command goes to TutorialCommandWarning, and IsTutorialCommandDone returns true, so
		// no command holds up the drama.
		TutorialCommandWarning(param);
	}
	//------------------------------------------------------------------------
	protected override bool IsTutorialCommandDone()
	{
		return true;
	}
}

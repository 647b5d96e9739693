/*
 * Defines an in-game tutorial phase that plays the rts_10 drama as phase 41 and handles no
 * commands itself.
 */
using UnityEngine;

//----------------------------------------------------------------------------
public class TutorialRTSColor : TutorialPhaseSequenceBase
{
	//------------------------------------------------------------------------
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/rts_10"; }
	}
	//------------------------------------------------------------------------
	public override int PhaseNumber
	{
		get { return 41; }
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
		// Always true, so the drama continues straight past any command after passing it to
		// TutorialCommandWarning.
		return true;
	}
}

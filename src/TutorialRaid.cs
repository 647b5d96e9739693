/*
 * Defines a raid tutorial phase for drama raid_01 that uses the Ingame2 tutorial type rather than
 * Ingame and handles no commands.
 */
using UnityEngine;

//----------------------------------------------------------------------------
public class TutorialRaid : TutorialPhaseSequenceBase
{
	//------------------------------------------------------------------------
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/raid_01"; }
	}
	//------------------------------------------------------------------------
	public override int PhaseNumber
	{
		get { return 2; }
	}
	//------------------------------------------------------------------------
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame2; }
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
		// Always true, so each command is reported as done at once after being passed to
		// TutorialCommandWarning.
		return true;
	}
}

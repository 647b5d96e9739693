/*
 * Ingame2 tutorial phase 1, which plays the glory_01 drama through the sequence base. Each
 * tutorial command only raises the base warning and counts as done at once.
 */
using UnityEngine;

public class TutorialGloryLine : TutorialPhaseSequenceBase
{
	#region properties
	protected override string DramaFilePath {
		get {
			return "Tutorial/ingame/glory_01";
		}
	}

	public override int PhaseNumber {
		get {
			return 1;
		}
	}

	public override TutorialType TutorialType {
		get {
			return TutorialType.Ingame2;
		}
	}
	#endregion

	#region Method

	protected override void OnDramaLoadDone ()
	{
		base.OnDramaLoadDone ();
	}
	protected override void OnTutorialCommand (string param)
	{
		TutorialCommandWarning(param);
	}
	protected override bool IsTutorialCommandDone ()
	{
		return true;
	}
	#endregion
}

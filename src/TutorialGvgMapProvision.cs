/*
 * Ingame tutorial phase 56, which plays the gvg_02 drama through the sequence base. It handles no
 * commands itself, so each command only raises the base warning and is done at once.
 */
using UnityEngine;


/// <summary>
/// チュートリアル（GVG：支給とセルの紹介案内）
/// </summary>
public class TutorialGvgMapProvision : TutorialPhaseSequenceBase
{
	#region properties
	protected override string DramaFilePath {
		get {
			return "Tutorial/ingame/gvg_02";
		}
	}
	
	public override int PhaseNumber {
		get {
			return 56;
		}
	}
	
	public override TutorialType TutorialType {
		get {
			return TutorialType.Ingame;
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

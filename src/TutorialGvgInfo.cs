/*
 * Ingame tutorial phase 55, which plays the gvg_01 drama through the sequence base. It handles no
 * commands itself, so each command only raises the base warning and is done at once.
 */
using UnityEngine;


/// <summary>
/// チュートリアル（GVG：総論）
/// </summary>
public class TutorialGvgInfo : TutorialPhaseSequenceBase
{
	#region properties
	protected override string DramaFilePath {
		get {
			return "Tutorial/ingame/gvg_01";
		}
	}
	
	public override int PhaseNumber {
		get {
			return 55;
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

/*
 * Ingame tutorial phase 57, which plays the gvg_03 drama through the sequence base. It handles no
 * commands itself, so each command only raises the base warning and is done at once.
 */
using UnityEngine;


/// <summary>
/// チュートリアル（GVG：レイド除移動～戦闘へ遷移）
/// </summary>
public class TutorialGvgMapBattle : TutorialPhaseSequenceBase
{
	#region properties
	protected override string DramaFilePath {
		get {
			return "Tutorial/ingame/gvg_03";
		}
	}
	
	public override int PhaseNumber {
		get {
			return 57;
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

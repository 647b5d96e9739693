/*
 * Ingame tutorial phase 50, which plays the guild_05 drama through the sequence base. It handles
 * no commands itself, so each command only raises the base warning and completes immediately.
 */
using UnityEngine;

/// <summary>
/// チュートリアル（ギルド：トップページ）
/// </summary>
public class TutorialGuildChainInfo : TutorialPhaseSequenceBase
{
	#region properties
	protected override string DramaFilePath {
		get {
			return "Tutorial/ingame/guild_05";
		}
	}
	
	public override int PhaseNumber {
		get {
			return 50;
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

/*
 * Ingame tutorial phase 44, which plays guild_00. Begin replaces the base version without calling
 * it: it subscribes the done callback, requests the drama if it exists, and caches the current
 * scene object. Commands only warn and finish immediately.
 */
using UnityEngine;

/// <summary>
/// チュートリアル（ギルド：基礎）
/// </summary>
public class TutorialGuildTop : TutorialPhaseSequenceBase
{
	#region Method
	public override void Begin (System.Action callbackDone)
	{
		eventTutorialDone += callbackDone;
		RequestDramaIfExist(DramaFilePath);
		m_scene_object = SceneManager.GetSceneObject(SceneManager.CurrentScene.name);
	}
	#endregion

	#region properties
	public override int PhaseNumber {
		get {
			return 44;
		}
	}

	public override TutorialType TutorialType {
		get {
			return TutorialType.Ingame;
		}
	}

	protected override string DramaFilePath {
		get {
			return "Tutorial/ingame/guild_00";
		}
	}
	#endregion

	protected override void OnTutorialCommand (string param)
	{
		TutorialCommandWarning(param);
	}
	protected override bool IsTutorialCommandDone ()
	{
		return true;
	}
}

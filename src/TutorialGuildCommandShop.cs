/*
 * Ingame tutorial phase 47, which plays guild_03. Begin replaces the base version without calling
 * it: it subscribes the done callback, requests the drama if it exists, and caches the current
 * scene object. Commands only warn and finish immediately.
 */
using UnityEngine;

/// <summary>
/// チュートリアル（ギルド：コマンド屋）
/// </summary>
public class TutorialGuildCommandShop : TutorialPhaseSequenceBase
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
			return 47;
		}
	}

	public override TutorialType TutorialType {
		get {
			return TutorialType.Ingame;
		}
	}

	protected override string DramaFilePath {
		get {
			return "Tutorial/ingame/guild_03";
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

using UnityEngine;
///////////////////////////////////////////////////////////////////////
/// <summary>
/// SIMチュートリアル：艦隊の装備.
/// </summary>
public class TutorialSimHeroType : TutorialPhaseSequenceBase
{
	/// <summary>
	/// シーンのパスを返します.
	/// </summary>
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_05"; }
	}

	/// <summary>
	/// フラグ番号を返します.
	/// </summary>
	public override int PhaseNumber { get { return 9; } }

	/// <summary>
	/// チュートリアルの種類を返します.
	/// </summary>
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}

	/// <summary>
	/// チュートリアル命令の発行されたとき呼び出されます.
	/// </summary>
	protected override void OnTutorialCommand(string param)
	{
		// This phase takes no commands: every command only raises the warning and counts as done
		// immediately.
		TutorialCommandWarning(param);
	}

	/// <summary>
	/// チュートリアル命令が完了したかどうかを返します.
	/// </summary>
	/// <returns>現在のチュートリアル命令が完了した場合は true, それ以外の場合は false.</returns>
	protected override bool IsTutorialCommandDone()
	{
		// Always true, so the drama script never waits on a command in this phase.
		return true;
	}
}

/*
 * Runs a drama-only tutorial phase: every command just raises a warning, and the completion check
 * always returns true, so nothing is waited on.
 */
using UnityEngine;

using ConnectEngine;

public class TutorialSortieSelect2 : TutorialPhaseSequenceBase {
	/** ドラマファイル名 */
	protected override string DramaFilePath { get { return "Tutorial/ingame/map_19"; } }
	/** フェーズ番号 */
	public override int PhaseNumber { get { return (int)TutorialIngameDef.MAP_SortieSelect2; } }
	/** チュートリアルタイプ */
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	/** チュートリアルコマンド */
	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param);
	}
	/** チュートリアルコマンド完了チェック */
	protected override bool IsTutorialCommandDone()
	{
		// Reports done unconditionally, because this phase never creates a command.
		return true;
	}
}

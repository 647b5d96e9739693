/*
 * Ingame tutorial phase 2 for the rts_02 drama. Each command only logs a warning, and
 * IsTutorialCommandDone always returns true.
 */
using UnityEngine;

public class TutorialCrew : TutorialPhaseSequenceBase {
	protected override string DramaFilePath { get { return "Tutorial/ingame/rts_02"; } }
	public override int PhaseNumber { get { return 2; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

	protected override void OnDramaLoadDone() {
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param) {
		TutorialCommandWarning(param);
	}

	protected override bool IsTutorialCommandDone() {
		return true;
	}
}

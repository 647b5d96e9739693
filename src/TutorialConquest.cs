/*
 * Ingame2 tutorial phase 4 for the conquest_01 drama. Every command only logs a warning and is
 * reported done immediately.
 */
using UnityEngine;

public class TutorialConquest : TutorialPhaseSequenceBase {
	protected override string DramaFilePath { get { return "Tutorial/ingame/conquest_01"; } }
	public override int PhaseNumber { get { return 4; } }
    public override TutorialType TutorialType { get { return TutorialType.Ingame2; } }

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

/*
 * Ingame tutorial phase 31 that plays the sim_14 drama. It ignores every tutorial command and
 * reports each one as done at once.
 */
using UnityEngine;

public class TutorialCanEvolve : TutorialPhaseSequenceBase {
	protected override string DramaFilePath { get { return "Tutorial/ingame/sim_14"; } }
	public override int PhaseNumber { get { return 31; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

	protected override void OnDramaLoadDone() {
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param) {
	}

	protected override bool IsTutorialCommandDone() {
		return true;
	}
}

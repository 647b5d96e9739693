/*
 * Ingame tutorial phase 14 for the sim_10 drama. Every command only logs a warning and counts as
 * done at once.
 */
using UnityEngine;

public class TutorialChat : TutorialPhaseSequenceBase {
	protected override string DramaFilePath { get { return "Tutorial/ingame/sim_10"; } }
	public override int PhaseNumber { get { return 14; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

	protected override void OnTutorialCommand(string param) {
		TutorialCommandWarning(param);
	}

	protected override bool IsTutorialCommandDone() {
		return true;
	}
}

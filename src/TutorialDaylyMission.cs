/*
 * Ingame tutorial phase 13 for the sim_09 drama. Every command logs a warning and is reported done
 * immediately.
 */
using UnityEngine;

public class TutorialDaylyMission : TutorialPhaseSequenceBase {
	protected override string DramaFilePath { get { return "Tutorial/ingame/sim_09"; } }
	public override int PhaseNumber { get { return 13; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

	protected override void OnTutorialCommand(string param) {
		TutorialCommandWarning(param);
	}

	protected override bool IsTutorialCommandDone() {
		return true;
	}
}

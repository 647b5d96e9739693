/*
 * Plays a drama script as a tutorial phase with no guided steps: every command is ignored and each
 * is reported done right away.
 */
using Drama;

public class TutorialEvolve : TutorialPhaseSequenceBase
{

	protected override string DramaFilePath { get { return "Tutorial/ingame/sim_13"; } }
	public override int PhaseNumber { get { return 30; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
	}

	protected override bool IsTutorialCommandDone()
	{
		return(true);
	}
}

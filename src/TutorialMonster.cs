/*
 * Plays the rts_06 drama as a tutorial phase with no guided steps; any command just triggers a
 * warning, and every command counts as done straight away.
 */
using Drama;

public class TutorialMonster : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/ingame/rts_06"; } }
	public override int PhaseNumber { get { return 20; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param);
	}

	protected override bool IsTutorialCommandDone()
	{
		return(true);
	}
}

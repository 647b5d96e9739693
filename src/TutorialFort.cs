/*
 * Plays the rts_05 drama as a tutorial phase with no guided steps; any command only raises a
 * warning, and each command is reported done immediately.
 */
using Drama;

public class TutorialFort : TutorialPhaseSequenceBase
{

	protected override string DramaFilePath { get { return "Tutorial/ingame/rts_05"; } }
	public override int PhaseNumber { get { return 19; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param); // 仕様なし
	}

	protected override bool IsTutorialCommandDone()
	{
		return(true);
	}
}

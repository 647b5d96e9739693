/*
 * Plays a drama script with no guided steps, warning on every command and reporting each one done
 * at once. Ending the phase queues the MAP_PvP tutorial next.
 */
using Drama;

public class TutorialLeague : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/ingame/sim_20"; } }
	public override int PhaseNumber { get { return 54; } }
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

	public override void End()
	{
		base.End();

		//ここから次チュートリアルの流れ
		TutorialManager.RequestTutorial_Ingame(
			new TutorialIngameDef[]{
				TutorialIngameDef.MAP_PvP,
	        });
	}
}

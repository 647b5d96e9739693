/*
 * Intro phase that ends only once BootMain reports done, checking on each frame through a one-step
 * procedure set up in Begin.
 */
using System;

public class TutorialFirstDownload : TutorialPhaseBase
{
	private Procedure m_proc = new Procedure();

	public override int PhaseNumber
	{
		get
		{
			return 14;
		}
	}

	public override TutorialType TutorialType
	{
		get
		{
			return TutorialType.Intro;
		}
	}

	public override void Begin(Action callbackDone)
	{
		base.Begin(callbackDone);
		// From here on, WaitForCommonDownload runs on each Update through m_proc.Execute and ends
		// the phase once BootMain.IsDone is true.
		m_proc.Func = WaitForCommonDownload;
	}

	private void WaitForCommonDownload()
	{
		if (BootMain.IsDone)
		{
			End();
		}
	}

	public override void Update()
	{
		m_proc.Execute();
		base.Update();
	}
}

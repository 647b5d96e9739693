/*
 * Ingame tutorial phase 51, which plays guild_06 and acts on drama commands. s001 scrolls the
 * sortie ship list, s002 puts a focus circle on the enemy wave button, and s003 destroys that
 * circle. Every command, known or not, sets m_done, so the sequence moves on right away.
 */
using UnityEngine;

public class TutorialGuildChainSortie : TutorialPhaseSequenceBase
{
	#region field
	FocusCircle m_circle;

	bool m_done;
	Procedure m_proc = new Procedure();
	#endregion

	#region properties
	protected override string DramaFilePath {
		get {
			return "Tutorial/ingame/guild_06";
		}
	}
	
	public override int PhaseNumber {
		get {
			return 51;
		}
	}
	
	public override TutorialType TutorialType {
		get {
			return TutorialType.Ingame;
		}
	}
	#endregion
	
	#region Method
	protected override void OnDramaLoadDone ()
	{
		base.OnDramaLoadDone ();
	}
	protected override void OnTutorialCommand (string param)
	{
		m_done = false;
		switch (param)
		{
		case "s001":
			SortieSelect.m_window.ChangeSortieShipsScroll(1);
			m_done = true;
			break;
			
		case "s002":
			Focus_Button();
			m_done = true;
			break;
			
		case "s003":
			// m_circle is only set by Focus_Button, so s003 relies on s002 having run first.
			Object.Destroy(m_circle.gameObject);
			m_done = true;
			break;
			
		default:
			m_done = true;
			TutorialCommandWarning(param);
			break;
		}
	}

	Drama.TimeCounter timer;
	
	protected override bool IsTutorialCommandDone ()
	{
		return m_done;
	}

	public override void Update()
	{
		base.Update();
		m_proc.Execute();
	}

	void Focus_Button()
	{
		// 出撃ボタン
		var ui = SortieSelect.m_window.GetEnemyWaveButton();
		var collider = ui.gameObject.GetComponent<BoxCollider>();
		m_circle = FocusCircle.Create();
		if (ui.gameObject != null)
		{
			// The circle is sized at twice the button collider; for example, a 100x40 collider
			// gives 200x80.
			m_circle.SetTarget(ui.gameObject, (int)(collider.size.x * 2), (int)(collider.size.y * 2), Vector3.zero, null);
		}

	}
	#endregion
}

/*
 * Runs the shipyard tutorial phase by answering commands from its drama script and running steps
 * through a Procedure that Update executes every frame. OnTutorialCommand clears m_done and picks
 * a step, and IsTutorialCommandDone reports m_done back to the base class. "focus" waits 0.2 s,
 * moves the camera to the dockyard, circles its icon and finishes after another 1 s. "s101" then
 * adds a tap handler and an arrow; the tap forwards OnClick and the step finishes once the scene
 * change completes. "s101" needs "focus" to have run first, because it uses m_circle.
 */
using UnityEngine;

public class TutorialShipyard : TutorialPhaseSequenceBase
{
	SimMain m_sim_main;

	FocusCircle		m_circle;
	PointingArrow	m_arrow;

	Procedure m_proc = new Procedure();

	bool m_done = false;

	Drama.TimeCounter timer;

	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/shipyard_01"; }
	}

	public override int PhaseNumber
	{
		get { return 5; }
	}

	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame2; }
	}

	public override void End()
	{
		base.End();
	}

	protected override void OnTutorialCommand(string param)
	{
		m_done = false;
		switch( param )
		{
			case "focus":
				timer = new Drama.TimeCounter( 0.2f, true );

				m_proc.Func = Init_focus;
			break;

			case "s101":
				m_proc.FuncExec = Init_change_scnene;
			break;

			case "s102":
			case "s103":
				// These commands need no action and complete at once.
				m_done = true;
			break;

			default:
				m_done = true;
				TutorialCommandWarning(param);
			break;
		}
	}

	public override void Update()
	{
		base.Update();

		m_proc.Execute();
	}

	protected override bool IsTutorialCommandDone()
	{
		return m_done;
	}

	void Init_focus()
	{
		if( !timer.IsReached )
		{
			return;
		}

		GameObject sim = SceneManager.GetSceneObject( "sim" );
		// Returning here leaves Func set, so the lookup is retried on a later frame.
		if( sim == null )
		{
			return;
		}

		m_sim_main = SceneManager.GetSceneObject("sim").GetComponent<SimMain>();
		SimBuilding bldg = null;
		SimBuilding[] bldgs = SimBuildingManager.m_sim_building;
		foreach( SimBuilding b in bldgs )
		{
			if( b != null &&
				b.m_sim_building_type == SimBuildingDef.Dockyard )
			{
				bldg = b;
				break;
			}
		}

		if( bldg == null )
		{
			return;
		}

		GameCamera camera = m_sim_main.GetCamera;
		// The camera target is pulled back along the view direction by twice the camera distance.
		// For example, a distance of 10 puts it 20 units back from the dockyard.
		Vector3 pos = bldg.transform.position + -camera.transform.forward * camera.m_camera_distanse * 2.0f;
		camera.MoveHorizontal( pos, camera.transform.rotation, camera.m_camera.orthographicSize, 1.0f, UITweener.Method.EaseOut );

		SimIcon icon = SimMain.GetSimMain().GetIconManager.GetIcon( SIM_ICON_TYPE.DOCKYARD );
		m_circle = FocusCircle.Create();
		m_circle.SetTarget_3D( icon.gameObject, 200, 200, Vector3.up * 15, 100, 100 );

		timer = new Drama.TimeCounter( 1.0f, true );

		m_proc.Func = Update_focus;
	}

	void Update_focus()
	{
		if( !timer.IsReached )
		{
			return;
		}

		m_done = true;
		// Clearing Func ends the step after the circle has been shown for 1 s.
		m_proc.Func = null;
	}

	void Init_change_scnene()
	{
		m_circle.eventTouched = OnTapSimIcon;
		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget( m_circle, UIAnchor.Side.Top );
		
		m_proc.Func = null;
	}

	void OnTapSimIcon( GameObject go )
	{
		GameObject.Destroy( m_circle.gameObject );
		GameObject.Destroy( m_arrow.gameObject );
		
		// 触られた時に反応するやつを再利用する
		go.SendMessage( "OnClick" );
		
		// The step completes only after the scene change started by the forwarded OnClick has
		// finished.
		m_proc.Func = Update_change_scene;
	}

	void Update_change_scene()
	{
		if( !SceneManager.IsDone )
		{
			return;
		}

		m_done = true;
		m_proc.Func = null;
	}
}

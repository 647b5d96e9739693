/// <summary>
/// Runs an in-game tutorial phase that pans the sim camera to buildings, highlights the training
/// icon, waits for the player to tap it and for the scene change to finish, then highlights the job
/// change button in the compose scene. Each command string from the drama script picks a step
/// function and gives it to m_proc, which Update runs every frame. Steps poll their timer or the
/// scene until ready, then install the next step or clear it. m_done is reset on every command and
/// set true when a step ends, and IsTutorialCommandDone reports it. The circle and arrow are shared
/// between commands, so s003 needs the circle that s002 created.
/// </summary>
public class TutorialJobChange : TutorialPhaseSequenceBase
{
	private SimMain m_sim_main;

	private ComposeMain m_compose_main;

	private FocusCircle m_circle;

	private PointingArrow m_arrow;

	private Procedure m_proc = new Procedure();

	private bool m_done;

	private int m_count;

	private Drama.TimeCounter timer;

	protected override string DramaFilePath
	{
		get
		{
			return "Tutorial/ingame/sim_16";
		}
	}

	public override int PhaseNumber
	{
		get
		{
			return 49;
		}
	}

	public override TutorialType TutorialType
	{
		get
		{
			return TutorialType.Ingame;
		}
	}

	public override bool IsSyncConnection
	{
		get
		{
			return true;
		}
	}

	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
		// Every command starts unfinished. The default case finishes at once so an unknown command
		// does not stall the sequence.
		m_done = false;
		switch (param)
		{
		case "s001":
			timer = new Drama.TimeCounter(0.2f, true);
			m_proc.Func = Init_focus;
			break;
		case "s002":
			timer = new Drama.TimeCounter(0.2f, true);
			m_proc.FuncExec = Init_focus_trainingcamp;
			break;
		case "s003":
			m_proc.FuncExec = Init_change_scnene;
			break;
		case "s004":
			m_proc.FuncExec = Init_tap_job_change;
			break;
		default:
			m_done = true;
			TutorialCommandWarning(param);
			break;
		}
	}

	protected override bool IsTutorialCommandDone()
	{
		return m_done;
	}

	public override void Update()
	{
		base.Update();
		m_proc.Execute();
	}

	private void Init_focus()
	{
		// Returning early leaves this function installed, so it retries on the next frame until
		// the timer, the sim scene and the building are all available.
		if (!timer.IsReached)
		{
			return;
		}
		UnityEngine.GameObject scene_object = SceneManager.GetSceneObject("sim");
		if (scene_object == null)
		{
			return;
		}
		m_sim_main = SceneManager.GetSceneObject("sim").GetComponent<SimMain>();
		SimBuilding building = null;
		for (int i = 0; i < SimBuildingManager.m_sim_building.Length; i++)
		{
			SimBuilding candidate = SimBuildingManager.m_sim_building[i];
			// The first non-null building of type Vortex is used.
			if (!(candidate == null) && candidate.m_sim_building_type == SimBuildingDef.Vortex)
			{
				building = candidate;
				break;
			}
		}
		if (building == null)
		{
			return;
		}
		// Disabling the icon's collider stops that building from being tapped while the tutorial
		// runs.
		building.m_sim_icon.GetComponent<UnityEngine.BoxCollider>().enabled = false;
		GameCamera camera = m_sim_main.GetCamera;
		// Moves back from the building against the camera's forward direction by twice the camera
		// distance. For example, with a distance of 10 the target is 20 units behind the building
		// along the view line.
		UnityEngine.Vector3 position = building.transform.position + -camera.transform.forward * camera.m_camera_distanse * 2f;
		camera.MoveHorizontal(position, camera.transform.rotation, camera.m_camera.orthographicSize, 1f, UITweener.Method.EaseOut);
		// This one-second wait matches the one-second camera move. Update_focus then marks the
		// command done.
		timer = new Drama.TimeCounter(1f, true);
		m_proc.Func = Update_focus;
	}

	private void Update_focus()
	{
		if (!timer.IsReached)
		{
			return;
		}
		m_done = true;
		m_proc.Func = null;
	}

	private void Init_focus_trainingcamp()
	{
		if (!timer.IsReached)
		{
			return;
		}
		UnityEngine.GameObject scene_object = SceneManager.GetSceneObject("sim");
		if (scene_object == null)
		{
			return;
		}
		m_sim_main = SceneManager.GetSceneObject("sim").GetComponent<SimMain>();
		SimBuilding building = null;
		for (int i = 0; i < SimBuildingManager.m_sim_building.Length; i++)
		{
			SimBuilding candidate = SimBuildingManager.m_sim_building[i];
			if (!(candidate == null) && candidate.m_sim_building_type == SimBuildingDef.Training)
			{
				building = candidate;
				break;
			}
		}
		if (building == null)
		{
			return;
		}
		GameCamera camera = m_sim_main.GetCamera;
		UnityEngine.Vector3 position = building.transform.position + -camera.transform.forward * camera.m_camera_distanse * 2f;
		camera.MoveHorizontal(position, camera.transform.rotation, camera.m_camera.orthographicSize, 1f, UITweener.Method.EaseOut);
		SimIcon icon = SimMain.GetSimMain().GetIconManager.GetIcon(SIM_ICON_TYPE.TRAINING);
		m_circle = FocusCircle.Create();
		// The circle is centred 15 units above the training icon.
		m_circle.SetTarget_3D(icon.gameObject, 200, 200, 15f * UnityEngine.Vector3.up, 100, 100, null);
		timer = new Drama.TimeCounter(1f, true);
		m_proc.Func = Update_focus;
	}

	private void Init_change_scnene()
	{
		// This relies on m_circle having been created by Init_focus_trainingcamp during s002.
		m_circle.eventTouched = OnTapSimIcon;
		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(m_circle, UIAnchor.Side.Top);
		m_proc.Func = null;
	}

	private void OnTapSimIcon(UnityEngine.GameObject go)
	{
		UnityEngine.Object.Destroy(m_circle.gameObject);
		UnityEngine.Object.Destroy(m_arrow.gameObject);
		// Sends the tap on to the tapped object as an OnClick message. Update_change_scene then
		// waits for SceneManager.IsDone before finishing.
		go.SendMessage("OnClick");
		m_proc.Func = Update_change_scene;
	}

	private void Update_change_scene()
	{
		if (!SceneManager.IsDone)
		{
			return;
		}
		m_done = true;
		m_proc.Func = null;
	}

	private void Init_tap_job_change()
	{
		UnityEngine.GameObject scene_object = SceneManager.GetSceneObject("compose");
		if (scene_object == null)
		{
			return;
		}
		m_compose_main = scene_object.GetComponent<ComposeMain>();
		UnityEngine.GameObject button = m_compose_main.Top.m_jobchange_button.gameObject;
		UISprite sprite = button.GetComponent<UISprite>();
		m_circle = FocusCircle.Create();
		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(sprite, UIAnchor.Side.Right, new UnityEngine.Vector3(0f, 0f, 0f));
		// The circle is twice the sprite's width and height. Tapping it calls
		// Complete_tap_compose.
		m_circle.SetTarget(button, sprite.width * 2, sprite.height * 2, UnityEngine.Vector3.zero, Complete_tap_compose);
		m_proc.Func = null;
	}

	private void Complete_tap_compose(UnityEngine.GameObject go)
	{
		// Runs the button's own click handler with the tapped object before the guides are removed
		// and the command ends.
		m_compose_main.Top.m_jobchange_button.onClick.Invoke(go);
		UnityEngine.Object.Destroy(m_circle.gameObject);
		UnityEngine.Object.Destroy(m_arrow.gameObject);
		m_done = true;
		m_proc.Func = null;
	}
}

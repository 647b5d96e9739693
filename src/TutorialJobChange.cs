/// <summary>
/// Tutorial phase that walks the player from the town view into the job-change screen. Each drama
/// command (s001 to s004) installs a step on m_proc, and the drama advances only once m_done
/// becomes true.
/// </summary>
public class TutorialJobChange : global::TutorialPhaseSequenceBase
{
	private global::SimMain m_sim_main;

	private global::ComposeMain m_compose_main;

	private global::FocusCircle m_circle;

	private global::PointingArrow m_arrow;

	private global::Procedure m_proc = new global::Procedure();

	private bool m_done;

	private int m_count;

	private global::Drama.TimeCounter timer;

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

	public override global::TutorialType TutorialType
	{
		get
		{
			return global::TutorialType.Ingame;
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
		// Every command starts not done. Only the installed step, or the unknown-command branch,
		// sets it back to true, so an unknown command never stalls the drama.
		this.m_done = false;
		switch (param)
		{
		case "s001":
			// The 0.2 second wait lets the scene settle before the camera lookup. Init_focus keeps
			// returning early until the timer is reached.
			this.timer = new global::Drama.TimeCounter(0.2f, true);
			this.m_proc.Func = new global::System.Action(this.Init_focus);
			break;
		case "s002":
			this.timer = new global::Drama.TimeCounter(0.2f, true);
			// This step is assigned through FuncExec, unlike s001, which sets Func.
			this.m_proc.FuncExec = new global::System.Action(this.Init_focus_trainingcamp);
			break;
		case "s003":
			this.m_proc.FuncExec = new global::System.Action(this.Init_change_scnene);
			break;
		case "s004":
			this.m_proc.FuncExec = new global::System.Action(this.Init_tap_job_change);
			break;
		default:
			this.m_done = true;
			this.TutorialCommandWarning(param);
			break;
		}
	}

	protected override bool IsTutorialCommandDone()
	{
		return this.m_done;
	}

	public override void Update()
	{
		base.Update();
		// Runs whichever step is currently installed, once per frame.
		this.m_proc.Execute();
	}

	private void Init_focus()
	{
		// Steps that return early are retried on the next frame, so a missing "sim" scene or
		// building only delays the step.
		if (!this.timer.IsReached)
		{
			return;
		}
		global::UnityEngine.GameObject sceneObject = global::SceneManager.GetSceneObject("sim");
		if (sceneObject == null)
		{
			return;
		}
		this.m_sim_main = global::SceneManager.GetSceneObject("sim").GetComponent<global::SimMain>();
		global::SimBuilding simBuilding = null;
		global::SimBuilding[] sim_building = global::SimBuildingManager.m_sim_building;
		for (int i = 0; i < sim_building.Length; i++)
		{
			global::SimBuilding simBuilding2 = sim_building[i];
			if (!(simBuilding2 == null) && simBuilding2.m_sim_building_type == 20)
			{
				simBuilding = simBuilding2;
				break;
			}
		}
		if (simBuilding == null)
		{
			return;
		}
		// Disables the building icon's collider so the player cannot tap it during the camera
		// move.
		simBuilding.m_sim_icon.GetComponent<global::UnityEngine.BoxCollider>().enabled = false;
		global::GameCamera m_sim_main = this.m_sim_main.GetCamera;
		// The camera target sits two camera distances back along the view direction from the
		// building. For example, a distance of 10 places it 20 units behind the building.
		global::UnityEngine.Vector3 position = simBuilding.transform.position + -m_sim_main.transform.forward * m_sim_main.m_camera_distanse * 2f;
		m_sim_main.MoveHorizontal(position, m_sim_main.transform.rotation, m_sim_main.m_camera.orthographicSize, 1f, global::UITweener.Method.EaseOut);
		// The 1 second wait matches the 1 second camera tween, so the command finishes only after
		// the move.
		this.timer = new global::Drama.TimeCounter(1f, true);
		this.m_proc.Func = new global::System.Action(this.Update_focus);
	}

	private void Update_focus()
	{
		if (!this.timer.IsReached)
		{
			return;
		}
		this.m_done = true;
		this.m_proc.Func = null;
	}

	private void Init_focus_trainingcamp()
	{
		if (!this.timer.IsReached)
		{
			return;
		}
		global::UnityEngine.GameObject sceneObject = global::SceneManager.GetSceneObject("sim");
		if (sceneObject == null)
		{
			return;
		}
		this.m_sim_main = global::SceneManager.GetSceneObject("sim").GetComponent<global::SimMain>();
		global::SimBuilding simBuilding = null;
		global::SimBuilding[] sim_building = global::SimBuildingManager.m_sim_building;
		for (int i = 0; i < sim_building.Length; i++)
		{
			global::SimBuilding simBuilding2 = sim_building[i];
			if (!(simBuilding2 == null) && simBuilding2.m_sim_building_type == 4)
			{
				simBuilding = simBuilding2;
				break;
			}
		}
		if (simBuilding == null)
		{
			return;
		}
		global::GameCamera m_sim_main = this.m_sim_main.GetCamera;
		global::UnityEngine.Vector3 position = simBuilding.transform.position + -m_sim_main.transform.forward * m_sim_main.m_camera_distanse * 2f;
		m_sim_main.MoveHorizontal(position, m_sim_main.transform.rotation, m_sim_main.m_camera.orthographicSize, 1f, global::UITweener.Method.EaseOut);
		global::SimIcon icon = global::SimMain.GetSimMain().GetIconManager.GetIcon(global::SIM_ICON_TYPE.TRAINING);
		this.m_circle = global::FocusCircle.Create();
		// The focus circle is offset 15 units above the training icon.
		this.m_circle.SetTarget_3D(icon.gameObject, 200, 200, 15f * global::UnityEngine.Vector3.up, 100, 100, null);
		this.timer = new global::Drama.TimeCounter(1f, true);
		this.m_proc.Func = new global::System.Action(this.Update_focus);
	}

	private void Init_change_scnene()
	{
		// Tap handling is attached only now. The circle created in s002 must therefore still exist
		// when s003 runs.
		this.m_circle.eventTouched = new global::System.Action<global::UnityEngine.GameObject>(this.OnTapSimIcon);
		this.m_arrow = global::PointingArrow.Create();
		this.m_arrow.SetTarget(this.m_circle, global::UIAnchor.Side.Top);
		this.m_proc.Func = null;
	}

	private void OnTapSimIcon(global::UnityEngine.GameObject go)
	{
		global::UnityEngine.Object.Destroy(this.m_circle.gameObject);
		global::UnityEngine.Object.Destroy(this.m_arrow.gameObject);
		// Forwards the tap so the icon performs its normal click and starts the scene change.
		go.SendMessage("OnClick");
		this.m_proc.Func = new global::System.Action(this.Update_change_scene);
	}

	private void Update_change_scene()
	{
		// The command completes only after the scene change has finished loading.
		if (!global::SceneManager.IsDone)
		{
			return;
		}
		this.m_done = true;
		this.m_proc.Func = null;
	}

	private void Init_tap_job_change()
	{
		global::UnityEngine.GameObject sceneObject = global::SceneManager.GetSceneObject("compose");
		if (sceneObject == null)
		{
			return;
		}
		this.m_compose_main = sceneObject.GetComponent<global::ComposeMain>();
		global::UnityEngine.GameObject gameObject = this.m_compose_main.Top.m_jobchange_button.gameObject;
		global::UISprite component = gameObject.GetComponent<global::UISprite>();
		this.m_circle = global::FocusCircle.Create();
		this.m_arrow = global::PointingArrow.Create();
		this.m_arrow.SetTarget(component, global::UIAnchor.Side.Right, new global::UnityEngine.Vector3(0f, 0f, 0f));
		// The tap area is twice the button sprite's size in each dimension.
		this.m_circle.SetTarget(gameObject, component.width * 2, component.height * 2, global::UnityEngine.Vector3.zero, new global::System.Action<global::UnityEngine.GameObject>(this.Complete_tap_compose));
		this.m_proc.Func = null;
	}

	private void Complete_tap_compose(global::UnityEngine.GameObject go)
	{
		// The button's own click handler runs before the highlight is removed, so the job-change
		// screen opens as if the player tapped it.
		this.m_compose_main.Top.m_jobchange_button.onClick.Invoke(go);
		global::UnityEngine.Object.Destroy(this.m_circle.gameObject);
		global::UnityEngine.Object.Destroy(this.m_arrow.gameObject);
		this.m_done = true;
		this.m_proc.Func = null;
	}
}

/*
 * Guides the player from the sim view into the dockyard and onto its exchange button, driven by
 * the drama commands "focus", "s101", "s102" and "s103". Each command clears m_done and hands a
 * step method to the shared Procedure, which Update executes every frame. Waiting steps return
 * early and later move Func on, and the last step of a command sets m_done. The circle, arrow and
 * UI fields carry over between commands, so order matters: s101 wires the circle made by focus,
 * and s103 reads the UI found by s102.
 */
using System;
using UnityEngine;
using Drama;

public class TutorialDockyard : TutorialPhaseSequenceBase
{
	private SimMain m_sim_main;
	private DockyardMain m_dockyard_main;

	private DockyardUI			m_ui			= null;

	private Procedure m_proc = new Procedure();

	protected FocusCircle		m_circle		= null;
	protected PointingArrow		m_arrow			= null;

	protected override string DramaFilePath { get { return "Tutorial/ingame/sim_17"; } }
	public override int PhaseNumber { get { return 52; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

	bool		m_done			= false;

	public override void End()
	{
		base.End();
	}

	protected override void OnTutorialCommand(string param)
	{
		// Every recognised command starts unfinished; only an unrecognised one is reported done at
		// once, after the warning.
		m_done = false;

		switch(param)
		{
			case "focus":
				{
					timer = new TimeCounter(0.2f, true);
					m_proc.Func = Init_focus;
				}
				break;
			case "s101":
				{
					m_proc.FuncExec = Init_change_scnene;
				}
				break;
			case "s102":
				{
					m_proc.FuncExec = Init_focus_point;
				}
				break;
			case "s103":
				{
					m_proc.FuncExec = Init_exchange;
				}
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
		return(m_done);
	}

	TimeCounter timer;

	void Init_focus(){
		// Until the timer elapses, and while the sim scene object or a dockyard is missing, this
		// step returns and is tried again on the next Execute.
		if(timer.IsReached == false){
			return;
		}

		var sceneoObj = SceneManager.GetSceneObject( "sim" );
		if(sceneoObj == null)
		{
			return;
		}

		m_sim_main = SceneManager.GetSceneObject( "sim" ).GetComponent<SimMain>();
		SimBuilding dockyard = null;
		SimBuilding[] building_array;

		// initialize
		building_array = SimBuildingManager.m_sim_building;
		// Takes the first non-null building of dockyard type; null slots in the array are skipped.
		foreach(SimBuilding building in building_array)
		{
			if(building == null)
			{
				continue;
			}

			if( building.m_sim_building_type == SimBuildingDef.Dockyard )
			{
				dockyard = building;
				break;
			}
		}

		if(dockyard == null)
		{
			return;
		}

		{
			GameCamera game_camera = m_sim_main.GetCamera;
			// Target sits back from the dockyard against the camera's forward vector by twice the
			// camera distance; for example, a distance of 10 gives an offset of 20 units.
			Vector3 moving = dockyard.transform.position + ( - game_camera.transform.forward * (float)game_camera.m_camera_distanse * 2f );
			game_camera.MoveHorizontal( moving, game_camera.transform.rotation, game_camera.m_camera.orthographicSize, 1f, UITweener.Method.EaseOut );
		}
		
		SimIcon icon = SimMain.GetSimMain().GetIconManager.GetIcon(SIM_ICON_TYPE.DOCKYARD);

		m_circle = FocusCircle.Create();
		// The circle is anchored to the dockyard icon with a 15-unit upward offset.
		m_circle.SetTarget_3D(icon.gameObject, 200, 200, Vector3.up * 15f, 100, 100);

		// Keeps the command open for one more timer period after the circle appears, before
		// Update_focus reports done.
		timer = new TimeCounter(1f, true);
		m_proc.Func = Update_focus;
	}

	void Update_focus(){
		if(timer.IsReached == false){
			return;
		}

		m_done = true;
		m_proc.Func = null;
	}

	void Init_change_scnene(){
		// Needs the circle created by the focus command; a tap on it now clears the guides and
		// forwards the click.
		m_circle.eventTouched = OnTapSimIcon;

		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(m_circle, UIAnchor.Side.Top);

		m_proc.Func = null;
	}

	void OnTapSimIcon(GameObject go){
		GameObject.Destroy(m_circle.gameObject);
		GameObject.Destroy(m_arrow.gameObject);
		// Forwards the tap as an OnClick message so the icon's own handler runs; m_done stays
		// false until SceneManager reports IsDone.
		go.SendMessage("OnClick");
		m_proc.Func = Update_change_scene;
	}

	void Update_change_scene(){
		if(SceneManager.IsDone == false){
			return;
		}

		m_done = true;
		m_proc.Func = null;
	}


	void Init_focus_point()
	{
		m_dockyard_main = (DockyardMain)DockyardMain.Instance;
		m_ui = m_dockyard_main.UI;

		UISprite focus_obj = m_ui.DockyardPointBG;
		m_circle = FocusCircle.Create();
		// The circle is 2.5 times the sprite, so 80 by 40 becomes 200 by 100; it stays on screen
		// while the command finishes at once.
		m_circle.SetTarget(focus_obj.gameObject
			, (int)(focus_obj.width * 2.5f), (int)(focus_obj.height * 2.5f)
			, Vector3.zero);

		m_done = true;
		m_proc.Func = null;
	}

	void Init_exchange(){
		// Destroys the circle left by s102 and waits until Unity's overloaded null check reports
		// it gone before building the new guides.
		if(m_circle != null){
			GameObject.Destroy(m_circle.gameObject);
			m_proc.Func = Wait_circle;
		}else{
			m_proc.Func = Init_tap_exchange;
		}
	}

	void Wait_circle(){
		if(m_circle != null){
			return;
		}

		m_proc.Func = Init_tap_exchange;
	}

	void Init_tap_exchange(){
		var go = m_ui.ExchangeButton;
		UISprite sprite = m_ui.ExchangeButtonBg;

		m_circle = FocusCircle.Create();
		m_arrow = PointingArrow.Create();

		// The circle covers 1.4 of the button's width and 1.2 of its height, so 100 by 50 gives
		// 140 by 60; a tap calls Complete_tap_exchange.
		m_circle.SetTarget(go
			, (int)(sprite.width * 2f * 0.7f), (int)(sprite.height * 2f * 0.6f)
			, Vector3.zero
			, Complete_tap_exchange);
		m_arrow.SetTarget(sprite, UIAnchor.Side.Bottom, Vector3.zero);

		m_proc.Func = null;
	}

	void Complete_tap_exchange(GameObject go){
		// Runs the button's registered click handler first, then removes the guides and finishes
		// the command.
		UIEventListener.Get(go).onClick(go);

		GameObject.Destroy(m_circle.gameObject);
		GameObject.Destroy(m_arrow.gameObject);
		m_done = true;
		m_proc.Func = null;
	}

}

/*
 * Runs the sim-side part of the earn-resource tutorial. "m105" moves the camera toward the gold
 * resource building, and "m106" waits for that building's icon, highlights it and finishes when it
 * is tapped. As in the map phase, one step object lives in m_current, runs from Update and is
 * dropped after it reports done. "m106" reads m_sim_main, which only "m105" sets, so that command
 * must come first.
 */
using System;
using UnityEngine;
using Drama;


public class TutorialEarnResourceSim : TutorialPhaseSequenceBase
{
	TutorialEarnResourceBase	m_current = null;

	MapMain						m_map_main	 = null;
	SimMain						m_sim_main	 = null;
	FocusCircle					m_focus		 = null;
	PointingArrow				m_arrow		 = null;

	abstract class TutorialEarnResourceBase
	{
		protected bool					m_done			= false;
		protected TutorialEarnResourceSim m_tutorial		= null;
		protected Procedure m_proc = new Procedure();

		protected TutorialEarnResourceBase(TutorialEarnResourceSim tutorial)
		{
			m_tutorial = tutorial;
		}

		public bool IsTutorialCommandDone()
		{
			return(m_done);
		}

		public void Update()
		{
			m_proc.Execute();
		}

		public virtual bool DummyCommunication(Type type, Action<bool, ServerWebResponse> callback)
		{
			return false;
		}
	}

	class TutorialEarnResource2 : TutorialEarnResourceBase
	{
		SimBuilding			m_gold_ship		= null;

		public TutorialEarnResource2(TutorialEarnResourceSim tutorial)
			: base(tutorial)
		{
			// With no gold resource building the step finishes at once and the camera does not
			// move.
			m_gold_ship = m_tutorial.m_sim_main.GetBuildingManager.GetSimBuilding(SimBuildingDef.GoldResource);
			if(m_gold_ship == null)
			{
				m_done = true;
				return;
			}

			Vector3 position = m_gold_ship.transform.position;
			// Starts a camera move to the building, keeping the current rotation and orthographic
			// size; the step is marked done at once and does not wait for the move to finish.
			m_tutorial.m_sim_main.GetCamera.MoveHorizontal(position, 
			                                               m_tutorial.m_sim_main.GetCamera.gameObject.transform.rotation,
			                                               m_tutorial.m_sim_main.GetCamera.GetComponent<Camera>().orthographicSize,
			                                               0.2f,
			                                               UITweener.Method.EaseInOut);
			m_done = true;
		}
	}

	class TutorialEarnResource3 : TutorialEarnResourceBase
	{
		SimBuilding			m_gold_ship		= null;
		
		public TutorialEarnResource3(TutorialEarnResourceSim tutorial)
			: base(tutorial)
		{
			m_proc.Func = WaitResourceIcon;
		}
		
		/// <summary>
		/// Runs on each Execute: it fetches the building again, finishes if the building is gone,
		/// and keeps polling until the icon object exists; once the guides are placed, Func is
		/// cleared.
		/// </summary>
		void WaitResourceIcon()
		{
			m_gold_ship = m_tutorial.m_sim_main.GetBuildingManager.GetSimBuilding(SimBuildingDef.GoldResource);
			if(m_gold_ship == null)
			{
				m_done			= true;
				m_proc.Func		= null;
				return;
			}

			GameObject go = m_gold_ship.m_sim_icon.gameObject;
			if(go != null)
			{
				m_tutorial.m_focus = FocusCircle.Create();
				m_tutorial.m_arrow = PointingArrow.Create();
				
				UISprite sprite	  = go.transform.GetComponentInChildren<UISprite>();
				BoxCollider   collider	  = go.GetComponent<BoxCollider>();
				
				// The circle is a square twice the icon sprite's height, raised 15 units, so a
				// height of 64 gives 128 by 128; the collider's height supplies the last two size
				// arguments.
				m_tutorial.m_focus.SetTarget_3D(go, 
				                                sprite.height * 2, sprite.height * 2,
				                                new Vector3( 0, 15f, 0 ),
				                                (int)collider.size.y, (int)collider.size.y, WaitTapGoldShip);
				m_tutorial.m_arrow.SetTarget(m_tutorial.m_focus, UIAnchor.Side.Top);

				m_proc.Func = null;
			}
		}

		void WaitTapGoldShip(GameObject go)
		{
			// Forwards OnClick to the tapped icon so its own click handler runs, then clears the
			// guides.
			go.SendMessage("OnClick");
			GameObject.Destroy(m_tutorial.m_arrow.gameObject);
			GameObject.Destroy(m_tutorial.m_focus.gameObject);
			m_done = true;
		}
	}

	protected override string DramaFilePath { get { return "Tutorial/ingame/map_02_sim"; } }
	public override int PhaseNumber { get { return 33; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
		switch(param)
		{
			case "m105":
				m_sim_main = SimMain.GetSimMain();
				m_current = new TutorialEarnResource2(this);
				break;
			case "m106":
				m_current = new TutorialEarnResource3(this);
				break;
			default:
				TutorialCommandWarning(param);
				break;
		}
	}

	protected override bool IsTutorialCommandDone()
	{
		if(m_current == null)
		{
			return(false);
		}

		bool ret = m_current.IsTutorialCommandDone();
		if(ret == true)
		{
			m_current = null;
		}
		return(ret);
	}

	public override void Update()
	{
		if(m_current != null)
		{
			m_current.Update();
		}
		base.Update();
	}
}

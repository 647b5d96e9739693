/*
 * Runs the map-side resource ship tutorial. Command "m111" closes the ship-received window if one
 * is open, then highlights the map's sim button and finishes when that button is tapped, passing
 * the tap on to the button. One step object in m_current runs from Update and is dropped after it
 * reports done. Ending the phase queues the SIM_ResourceShip tutorial.
 */
using System;
using UnityEngine;
using Drama;


public class TutorialMapResourceShip : TutorialPhaseSequenceBase
{
	TutorialMapResourceShipBase	m_current = null;

	MapMain						m_map_main	 = null;
	SimMain						m_sim_main	 = null;
	FocusCircle					m_focus		 = null;
	PointingArrow				m_arrow		 = null;

	abstract class TutorialMapResourceShipBase
	{
		protected bool							m_done			= false;
		protected TutorialMapResourceShip		m_tutorial		= null;
		protected Procedure						m_proc			= new Procedure();

		protected TutorialMapResourceShipBase(TutorialMapResourceShip tutorial)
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

	class TutorialMapResourceShip1 : TutorialMapResourceShipBase
	{
		public TutorialMapResourceShip1(TutorialMapResourceShip tutorial)
			: base(tutorial)
		{
			MapShipGotWindow win = MapShipGotWindow.Instance;
			if(win != null)
			{
				win.m_window.Close();
			}

			SetSimButton();
		}
		
		void SetSimButton()
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			
			GameObject sim_button = m_tutorial.m_map_main.m_map_ui.m_obj_sim_button;
			UISprite   sprite	  = sim_button.GetComponent<UISprite>();
			Bounds     bounds	  = sprite.CalculateBounds();

			// The tap clears both guides and then invokes the button's own onClick handler, so the
			// button's usual action still runs.
			Action<GameObject> tapSim = (GameObject obj) => {
				GameObject.Destroy(m_tutorial.m_arrow.gameObject);
				GameObject.Destroy(m_tutorial.m_focus.gameObject);
				
				// Tap用コールバックを起動
				UIEventListener.Get(sim_button).onClick(sim_button);
				
				m_done = true;
			};

			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
			// The circle is twice the button's bounds, so 100 by 90 gives 200 by 180.
			m_tutorial.m_focus.SetTarget(sim_button, (int)(bounds.size.x * 2f), (int)(bounds.size.y * 2f), Vector3.zero, tapSim);
		}
	}

	protected override string DramaFilePath { get { return "Tutorial/ingame/map_22_map"; } }
	public override int PhaseNumber { get { return 28; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
		// Only "m111" is handled; any other command does nothing, raises no warning and leaves
		// m_current null.
		switch(param)
		{
			case "m111":
				m_map_main = SingletonBase<MapMain>.Instance;
				m_current = new TutorialMapResourceShip1(this);
				break;
		}
	}

	protected override bool IsTutorialCommandDone()
	{
		// Reports false while no step is active; a finished step is cleared so its done state is
		// returned once.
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

	public override void End()
	{
		base.End();

		//ここから次チュートリアルの流れ
		TutorialManager.RequestTutorial_Ingame(
			new TutorialIngameDef[]{
				TutorialIngameDef.SIM_ResourceShip,
	        });
	}
}

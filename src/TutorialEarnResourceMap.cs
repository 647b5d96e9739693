/*
 * Runs the map-side part of the earn-resource tutorial. On command "m109" it creates a step object
 * that puts a focus circle and arrow on the map's sim button and finishes when that button is
 * tapped. The phase keeps one active step in m_current, runs it from Update before the base
 * update, and reads its done flag. When the phase ends it queues the SIM_EarnResource tutorial.
 */
using System;
using UnityEngine;
using Drama;


public class TutorialEarnResourceMap : TutorialPhaseSequenceBase
{
	TutorialEarnResourceBase	m_current = null;

	MapMain						m_map_main	 = null;
	SimMain						m_sim_main	 = null;
	FocusCircle					m_focus		 = null;
	PointingArrow				m_arrow		 = null;

	/// <summary>
	/// Base for step objects: each has its own Procedure and done flag, and reaches the outer
	/// phase's map, focus and arrow fields through m_tutorial. The default DummyCommunication
	/// returns false without calling the callback.
	/// </summary>
	abstract class TutorialEarnResourceBase
	{
		protected bool					m_done			= false;
		protected TutorialEarnResourceMap m_tutorial		= null;
		protected Procedure m_proc = new Procedure();

		protected TutorialEarnResourceBase(TutorialEarnResourceMap tutorial)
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

	class TutorialEarnResource1 : TutorialEarnResourceBase
	{
		public TutorialEarnResource1(TutorialEarnResourceMap tutorial)
			: base(tutorial)
		{
			SetSimButton();
		}

		void SetSimButton()
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			GameObject sim_button = m_tutorial.m_map_main.m_map_ui.m_obj_sim_button;
			UISprite   sprite	  = sim_button.GetComponent<UISprite>();
			Bounds     bounds	  = sprite.CalculateBounds();
			
			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, new Vector3( 0f,0f));
			// The circle is twice the button's bounds, so 120 by 80 becomes 240 by 160.
			m_tutorial.m_focus.SetTarget(sim_button, (int)(bounds.size.x * 2f), (int)(bounds.size.y * 2f), Vector3.zero, WaitTapSim);
		}
		
		/// <summary>
		/// The tap only plays the select sound and clears the guides; no click is forwarded to the
		/// button.
		/// </summary>
		void WaitTapSim(GameObject go)
		{
			SeManager.PlaySelect();
			GameObject.Destroy(m_tutorial.m_arrow.gameObject);
			GameObject.Destroy(m_tutorial.m_focus.gameObject);
			m_done = true;
		}
	}

	protected override string DramaFilePath { get { return "Tutorial/ingame/map_02_map"; } }
	public override int PhaseNumber { get { return 17; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
		switch(param)
		{
			case "m109":
				m_map_main = SingletonBase<MapMain>.Instance;
				m_current = new TutorialEarnResource1(this);
				break;
			default:
				TutorialCommandWarning(param);
				break;
		}
	}

	protected override bool IsTutorialCommandDone()
	{
		// Reports false while no step exists; once the step is done, m_current is cleared so that
		// completion is reported only once.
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
				TutorialIngameDef.SIM_EarnResource,
	        });
	}
}

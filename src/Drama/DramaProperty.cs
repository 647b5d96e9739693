/*
 * Holds a simple elapsed-time check, the base class that drama commands run through, and two
 * handlers built on it. Each handler reaches the shared drama state through its m_prop field. The
 * Execute coroutine drives a command normally; when skipping, ExecuteSkip applies the same effect
 * at once and returns true. PutObjHandler needs Init before any command so its fade helper exists,
 * and its Update must keep being called for a fade to advance.
 */
using System.Collections;
using UnityEngine;
using Drama;
using System.Collections.Generic;
using System;

namespace Drama
{
	/// <summary>
	/// Measures time from construction. Realtime mode reads Time.realtimeSinceStartup, which
	/// ignores time scale; otherwise scaled Time.time is used.
	/// </summary>
	public class TimeCounter
	{
		float begin;
		float target_time;
		bool realtime;

		public TimeCounter(float target_time, bool realtime = true)
		{
			this.realtime = realtime;
			this.target_time = target_time;
			if (realtime) begin = Time.realtimeSinceStartup;
			else begin = Time.time;
		}

		/// <summary>
		/// True only once elapsed time strictly exceeds the target: with a target of 2 and exactly
		/// 2.0 elapsed it is still false.
		/// </summary>
		public bool IsReached
		{
			get
			{
				if (realtime)
					return target_time < Time.realtimeSinceStartup - begin;
				else
					return target_time < Time.time - begin;
			}
		}
	}

	public abstract class CommandHandler
	{
		public DramaProperty m_prop;
		public abstract bool NeedTapToFinishCommand { get; }

		public virtual void Init() { }

		public virtual void Update() { }

		public abstract IEnumerator Execute(ICommand command);

		public abstract bool ExecuteSkip(ICommand command);

		public virtual void PostProcessSkip() { }

		public virtual void OnFinishTapInputed() { }
	}

	public class InitHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand { get { return false; } }

		public override IEnumerator Execute(ICommand command)
		{
			InitCommand init = (InitCommand)command;
			m_prop.serif_data = m_prop.texts[init.DramaTextName];
			yield break;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			InitCommand init = (InitCommand)command;
			m_prop.serif_data = m_prop.texts[init.DramaTextName];
			return true;
		}
	}

	[System.Serializable]
	public class PutObjHandler : CommandHandler
	{
		public UITexture m_center_small;

		/// <summary>
		/// Fades m_center_small between clear and white. Init leaves it clear so the image starts
		/// hidden.
		/// </summary>
		LinearColor m_small_transpearent;
		
		public override bool NeedTapToFinishCommand { get { return false; } }

		public override void Init()
		{
			base.Init();
			m_small_transpearent = new LinearColor();
			m_small_transpearent.AddItem(m_center_small);
			m_small_transpearent.SetColor(Color.clear);
		}

		public override IEnumerator Execute(ICommand command)
		{
			PutObjCommand cmd = (PutObjCommand)command;
			PutObj(cmd);
			yield break;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			PutObjCommand cmd = (PutObjCommand)command;
			PutObj(cmd);
			return true;
		}

		private void PutObj(PutObjCommand cmd)
		{
			// A null texture name hides the small image with a 0.3 second fade-out and tells the
			// right-hand character to move its balloon back. Otherwise the texture is swapped
			// before the fade-in starts.
			if(cmd.TexName == null)
			{
				m_prop.characters[CHARA_POS.RIGHT].ChangeBalloonPosition(false);
				m_small_transpearent.from = Color.white;
				m_small_transpearent.to = Color.clear;
				m_small_transpearent.Start(0.3f);
			}
			else
			{
				m_prop.characters[CHARA_POS.RIGHT].ChangeBalloonPosition(true);
				m_center_small.mainTexture = m_prop.textures[cmd.TexName];
				m_small_transpearent.from = Color.clear;
				m_small_transpearent.to = Color.white;
				m_small_transpearent.Start(0.3f);
			}
		}

		public override void Update()
		{
			// The fade is stepped only while it is unfinished, that is while Ratio is below 1.
			if(m_small_transpearent.Ratio < 1f)
			{
				m_small_transpearent.Update();
			}
			base.Update();
		}
	}
}

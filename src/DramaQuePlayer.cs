/*
 * Plays queued dramas in order: fade to black, load, fade in when the drama does, a white loading
 * screen between dramas, then restores the prior BGM.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DramaQuePlayer {

	Queue<string> dramaQueue = new Queue<string>();
	string before_bgm;

	public void RequestQueue( string drama_name )
	{
		dramaQueue.Enqueue(drama_name);
	}

	public IEnumerator Play( )
	{
		// An empty queue ends at once and leaves the BGM alone.
		if( 0 == dramaQueue.Count )
		{
			yield break;
		}
		before_bgm = BgmManager.CrntBgmName;
		bool looped = false;
		while( 0 < dramaQueue.Count )
		{
			string name = dramaQueue.Dequeue();
			Fade.Start( Color.black, 0.4f, 0f );
			DramaDataManager.Instance.Load(name, auto_instantiate: false);
			while ( DramaDataManager.IsLoading || Fade.IsDone == false )
			{
				yield return null;
			}
			// コルーチンじゃないから待機しょ
			bool wait4dramafade = true;
			// eventFadeOut ends the wait below; eventFadeIn fades the screen in and, after the
			// first drama, clears the loading screen.
			DramaPlayer drama = DramaDataManager.Instance.InstantiateDrama();
			drama.do_panel_fade = false;
			drama.m_fade.SetColor(Color.black);
			drama.eventFadeOut += ()=>
			{
				wait4dramafade = false;                
			};
			drama.eventFadeIn += ()=>
			{
				if (looped)
				{
					Loading.Start( Color.clear, 0.5f, 0f );
				}
				Fade.Start( Color.clear, 0.5f, 0f );
			};
			while (Fade.IsDone == false)
			{
				yield return null;
			}
			while (wait4dramafade)
			{
				yield return null;
			}
			drama.m_fade.Begin(Color.black, 0.4f, 0f);
			// After the last drama the screen fades to black; otherwise the loading screen covers
			// the switch.
			if( 1 > dramaQueue.Count )
			{
				Fade.Start( Color.black, 0.4f, 0f );
				while (Fade.IsDone == false)
				{
					yield return null;
				}
			}else
			{
				Loading.Start( Color.white, 0.4f, 0f );
				while( Loading.IsDone == false )
				{
					yield return null;
				}
				looped = true;
			}
			drama.End();
		}
		Fade.Start(Color.clear, 1f, 0f);
		// If no BGM name was saved, the BGM is stopped.
		if( !string.IsNullOrEmpty( before_bgm ) )
		{
			BgmManager.StartBGM( before_bgm );
		}
		else
		{
			BgmManager.StopBGM();
		}
	}
}

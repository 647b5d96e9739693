/*
 * Plays the named clips on the required Animation component, either queued together or as a single
 * clip run forward, backward or ping-pong. Awake sets the clip layers and the starting direction
 * in crntDir. Play and the WaitForPlayEnd coroutine share crntDir. The coroutine polls until
 * playback ends, flips direction and replays for the return leg of ping-pong, then raises the
 * finish notifications and optionally deactivates the object.
 */
using System;
using UnityEngine;

using System.Collections;

[RequireComponent( typeof( Animation ) )]
public class AnimationPlayer : MonoBehaviour
{
	public enum PlayType
	{
		Single = 0,		//! 一回だけ
		Queue = 1,		//! キューテーブルに登録して全て再生。
	}

	public enum PlayDirection
	{
		Foward = 0,		//! 正方向。
		Rewind = 1,		//! 逆方向。
		PingPong = 2,	//! 往復。
	}

	public enum EventType
	{
		None,		//! 何も無し。
		Finish,		//! アニメーション終了時。
	}

	public Action eventAnimationFinished;

	public PlayType		playType;
	public PlayDirection	playDir;
	public string[]		clipName;
	public bool			deactivateWhenFinish;
	public int animationLayer;

	public EventType		eventType;
	public MonoBehaviour	eventSendFor;
	public string			methodToInvoke;

	private PlayDirection	crntDir;

	void Awake()
	{
		foreach( string item in clipName )
		{
			GetComponent<Animation>()[item].layer = animationLayer;
		}
		// PingPong begins with the forward leg.
		crntDir = PlayDirection.Foward;
		if( playDir == PlayDirection.Rewind )
		{
			crntDir = PlayDirection.Rewind;
		}
	}

	public void Play()
	{//	再生

		if( playType == PlayType.Queue )
		{//	キューに追加したアニメーションをすべてセットして終了。

			foreach( string item in clipName )
			{
				// Queue mode starts no coroutine, so finish events and deactivation happen only in
				// Single mode.
				GetComponent<Animation>().PlayQueued( item, QueueMode.CompleteOthers );
			}
		}
		else if( playType == PlayType.Single )
		{
			if( crntDir == PlayDirection.Foward )
			{//	正方向再生。

				GetComponent<Animation>()[clipName[0]].speed = Mathf.Abs( GetComponent<Animation>()[clipName[0]].speed );//クリップデータの再生向き設定を正にしておく。
				GetComponent<Animation>().Play( clipName[0] );
			}
			else if( crntDir == PlayDirection.Rewind )
			{//	逆方向再生。

				// This forces the sign negative, so repeated Rewind plays in a row all run
				// backward.
				GetComponent<Animation>()[clipName[0]].speed = -Mathf.Abs( GetComponent<Animation>()[clipName[0]].speed );//クリップデータの再生向き設定を逆にしておく。
				GetComponent<Animation>().Play( clipName[0] );
			}

			// Single mode needs at least one entry in clipName because only clipName[0] is used.
			StartCoroutine( WaitForPlayEnd() );
		}
	}

	public void Stop()
	{//	停止

		foreach( string item in clipName )
		{
			GetComponent<Animation>().Stop( item );
		}
	}

	IEnumerator WaitForPlayEnd()
	{
		// isPlaying covers the whole component, so any other clip still playing delays the finish.
		while( GetComponent<Animation>().isPlaying )
		{//	再生が終わるまで待ちます。

			yield return null;
		}

		if( playDir == PlayDirection.PingPong )
		{//	往復モード
			if( crntDir == PlayDirection.Foward )
			{//	往路

				crntDir = PlayDirection.Rewind;

				// The return leg starts from the clip end; Play then applies a negative speed and
				// starts a new coroutine, which is why this one ends here.
				GetComponent<Animation>()[clipName[0]].normalizedTime = 1.0f;

				Play();
				yield break;
			}
			else
			{//	復路

				// Resetting to Foward means the next Play starts forward again, and this pass goes
				// on to raise the finish events.
				crntDir = PlayDirection.Foward;
			}
		}

		if( eventType == EventType.Finish )
		{
			// SendMessage is only attempted when both a target and a method name are set.
			if( eventSendFor != null && !string.IsNullOrEmpty( methodToInvoke ) )
			{
				eventSendFor.SendMessage( methodToInvoke );
			}

			if( eventAnimationFinished != null ) {
				eventAnimationFinished();
			}
		}

		if( deactivateWhenFinish )
		{//	終了したら非アクティブにする。

			gameObject.SetActive( false );
		}
	}
}

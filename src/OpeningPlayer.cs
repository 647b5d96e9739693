/*
 * Plays the opening as cuts on a 30 fps frame clock. Every cut's renderers start hidden and are
 * shown once the elapsed time passes its start frame; the cut is deactivated after its end frame.
 * Playback counts as running while any cut animation plays.
 */
using UnityEngine;

public class OpeningPlayer : MonoBehaviour
{
	[System.Serializable]
	public class CutData
	{
		public GameObject obj;		// cut object
		public float frameStart;	// animation start time (frame)
		public float frameEnd;		// animation end time (frame)

		public Animation[] anims;

		public bool IsPlaying
		{
			get
			{
				foreach (var a in anims)
				{
					if (a.IsPlaying(a.clip.name)) return true;
				}
				return false;
			}
		}

		public void SetMute(bool mute)
		{
			var rens = obj.GetComponentsInChildren<Renderer>();
			foreach (var r in rens)
			{
				r.enabled = !mute;
			}
		}
	}

	public CutData[] cuts;

	private float currentTime;
	private float frameTime = 1f / 30f;

	public bool IsPlaying
	{
		get
		{
			foreach (var a in cuts)
			{
				if (a.IsPlaying) return true;
			}
			return false;
		}
	}

	void Awake()
	{
		foreach (var c in cuts)
		{
			var anims = c.obj.GetComponentsInChildren<Animation>();
			c.anims = new Animation[anims.Length];
			int n = 0;
			foreach (var a in anims)
			{
				c.anims[n] = a;
				n++;
			}

			c.SetMute(true);
		}
	}

	void Update () 
	{
		currentTime += Time.deltaTime;

		foreach (var cut in cuts)
		{
			// Frames become seconds at 1/30 s each, so frameStart 60 means 2 s.
			float ts = cut.frameStart * frameTime;
			float te = cut.frameEnd * frameTime;

			if (currentTime > te)
			{
				cut.obj.SetActive(false);
			}
			else if (currentTime > ts)
			{
				cut.SetMute(false);
			}
		}
	}
}

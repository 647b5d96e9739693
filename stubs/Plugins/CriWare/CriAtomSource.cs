// Stand-in for CRI ADX2's CriAtomSource: a sound source component. Play and Stop change its status
// (Playing until stopped); nothing sounds.
using UnityEngine;

public class CriAtomSource : MonoBehaviour
{
	public enum Status
	{
		Stop,
		Prep,
		Playing,
	}

	public string cueSheet;
	public string cueName;
	public float volume = 1.0f;

	public Status status { get; private set; }

	public void Play(string cueName)
	{
		this.cueName = cueName;
		status = Status.Playing;
	}

	public void Stop()
	{
		status = Status.Stop;
	}
}

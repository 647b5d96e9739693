/*
 * Replays every child tween each time it is enabled and hides itself when a tween finishes.
 */
using UnityEngine;

public class ComposeLevelUp : MonoBehaviour
{
	void OnEnable()
	{
		UITweener[] tweens = GetComponentsInChildren<UITweener>();
		foreach(UITweener tween in tweens)
		{
			tween.ResetToBeginning();
			EventDelegate.Add(tween.onFinished, OnFinish);
			tween.PlayForward();
		}
	}

	void OnFinish()
	{
		gameObject.SetActive(false);
	}
}

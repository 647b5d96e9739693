/*
 * Plays a press clip forward on press and in reverse on release, and on each click plays the next
 * of the click clips in turn. It then sends a state index to a receiver.
 */
using UnityEngine;

public class UIAnimationStateButton : MonoBehaviour
{
	public GameObject spriteButton;
	public AnimationClip animationPress;
	public AnimationClip[] animationClick;

	public GameObject receiverObject;
	public string receiverMethod = "OnAnimationStateButtonClicked";
	int state = 0;

    UIEventTrigger trigger;

	UIWidget widget;

	// Use this for initialization
	void Start()
	{
		NGUITools.AddWidgetCollider(gameObject);
		GetComponent<Animation>().AddClip(animationPress, "press");

		for (int i = 0; i < animationClick.Length; ++i)
		{
			// Names "click0", "click1" and so on match the names OnClick builds from state.
			GetComponent<Animation>().AddClip(animationClick[i], "click" + i);
		}
	}

	// Update is called once per frame
    void Update()
    {
    }

	void OnPress(bool pressed)
	{
		// Speed -1 runs the press clip backwards on release.
		GetComponent<Animation>()["press"].speed = pressed ? 1 : -1;
		GetComponent<Animation>().Play("press");
	}

	void OnClick()
	{
		if (animationClick.Length > 0)
		{
			GetComponent<Animation>().Play("click" + state);
			++state;
			state %= animationClick.Length;
		}

		if (receiverObject != null)
		{
			// The index sent is the next clip's. With 3 clips, successive clicks play 0,1,2,0 and
			// send 1,2,0.
			receiverObject.SendMessage(receiverMethod, state);
		}
	}
}

/*
 * Switches a reward frame between the fixed and wanted sprites, shows or hides it, and sets its
 * depth relative to a base widget.
 */
using UnityEngine;

public class MapQuestListRewardListFrame : MonoBehaviour
{
	private const string FIXED_FRAME = "item_frame_category_01";
	private const string WANTED_FRAME = "item_frame_category_02";

	[SerializeField]
	private UISprite m_frame;

	public void SetFrameDepth(int depth)
	{
		m_frame.depth = depth + 1;//基準のwidgetになる、背景画像は1階層上にする必要がある
	}

	public void SetActiveFrame(bool active)
	{
		m_frame.gameObject.SetActive(active);
	}

	public void SetFixedFrame()
	{
		m_frame.spriteName = FIXED_FRAME;
	}

	public void SetWantedFrame()
	{
		m_frame.spriteName = WANTED_FRAME;
	}
}

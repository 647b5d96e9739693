/*
 * Drives one cell of an item box list: name, count label, background, icon, and an action button
 * whose look and lock state the owner switches. Awake records the prefab's background sprite so
 * Init and SetDefaultBG can return to it after SetCompleteBG.
 */
using UnityEngine;

public class DramaItemBoxCell : MonoBehaviour
{
	public Transform m_icon_node;
	public UISprite m_bg;
	public UILabel m_name;
	public UILabel m_num;
	public UIButton m_button;
	public UILabel m_button_text;
	public UIButtonLock_Tutorial m_lock;

	ItemIcon m_icon;
	SvItemData m_item;
	string default_bg_name;

	void Awake()
	{
		default_bg_name = m_bg.spriteName;
		m_button.gameObject.SetActive(true);
	}

	public void Init()
	{
		m_bg.spriteName = default_bg_name;
		m_button.gameObject.SetActive(true);
	}

	// ==================================================================
	// other access methods
	// ==================================================================
	public void SetItem(SvItemData item)
	{
		m_item = item;
	}

	public SvItemData GetItem()
	{
		return m_item;
	}

	public void SetName(string name)
	{
		m_name.text = name;
	}

	public void SetNumFractional(int num, int max)
	{
		// For num 3 and max 10 the label reads the localized prefix followed by 3/10.
		m_num.text = Localization.Get("ITEM_BOX_BUTTON_NUM") + num
			+ "/" + max;
	}

	public void SetNumMultiply(int num)
	{
		m_num.text = Localization.Get("ITEM_BOX_BUTTON_NUM") + num;
		if (m_icon != null) m_icon.UpdateNum();
	}

	public void SetButtonText(string text)
	{
		m_button_text.text = text;
	}

	public void EnableButton()
	{
		// Tweens go back to their start, and every UIButton on the object gets a white disabled
		// colour. The state is then forced to Normal at once, so a previously disabled or locked
		// look is cleared.
		var tweens = m_button.GetComponents<UITweener>();
		foreach (var t in tweens) t.ResetToBeginning();
		var buttons = m_button.GetComponents<UIButton>();
		foreach (var b in buttons) b.disabledColor = Color.white;
		m_button.isEnabled = true;
		if (m_lock != null) m_lock.enabled = true;
		m_button_text.color = Color.white;
		m_button.defaultColor = Color.white;
		m_button.disabledColor = Color.white;
		m_button.SetState(UIButtonColor.State.Normal, true);
	}

	public void DisableButton()
	{
		m_button.disabledSprite = "common_frame_56";
		m_button.isEnabled = false;
		if (m_lock != null) m_lock.enabled = false;
	}

	public void SetDefaultBG()
	{
		m_bg.spriteName = default_bg_name;
	}

	public void SetCompleteBG()
	{
		m_bg.spriteName = "item_box_bg";
	}

	public void SetIcon(ItemIcon icon)
	{
		// Any earlier icon is destroyed so the node holds one icon. The new icon is reparented and
		// reset to the node's origin and unit scale.
		if (m_icon != null) Destroy(m_icon.gameObject);
		var t = icon.transform;
		t.parent = m_icon_node;
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
		m_icon = icon;
	}


	public void AddButtonDelegate(UIEventListener.VoidDelegate action)
	{
		UIEventListener.Get(m_button.gameObject).onClick += action;
	}

	/// <summary>
	/// Replaces all click handlers, unlike AddButtonDelegate, which adds one.
	/// </summary>
	public void SetButtonDelegate(UIEventListener.VoidDelegate action)
	{
		UIEventListener.Get(m_button.gameObject).onClick = action;
	}

	public void SetLock(TutorialIngameDef trigger)
	{
		var colors = m_button.GetComponents<UIButton>();
		foreach (var c in colors) c.disabledColor = Color.gray;
		if (m_lock != null)
		{
			m_lock.unlockTrigger = trigger;
			m_lock.enabled = true;
		}
	}
}

/*
 * Greys out an icon's button, blocks its click handler and shows its state label. It can also make
 * that label alternate between two texts through AlternatingText, driven from this component's
 * Update. Subclasses apply the look from Apply through DisableButton, DisableColor and
 * SetAlternateTextMode. Disabling the component restores the saved handler and colour, hides the
 * label and resets the tween.
 */
using UnityEngine;

public class IconExtend_UnableSelect : IconExtend
{

	protected IconBase target;
	private UIButtonColor button;
	private Color defaultColor;
	private System.Action<IconBase> tmpEvntClicked;
	Procedure proc;

	//アルタネート
	protected AlternatingText altenator;

	private void Awake()
	{
		target = GetComponent<IconBase>();
		button = target.GetButton();
		
		if(button == null)
		{
			button = target.GetComponent<UIButtonColor>();
		}

		// This is captured before any disabling overwrites it, so OnDisable can restore it.
		defaultColor = button.defaultColor;
		
		enabled = false;
	}


	private void Update()
	{
		if (proc != null) { proc.Execute(); }
	}

	/// <summary>
	/// 入れ替え先のテキストと入れ替え元のテキストを指定してアルタネートモードを開始
	/// </summary>
	/// <param name="txt_1"></param>
	/// <param name="txt_2"></param>
	protected void SetAlternateTextMode(string txt_1, string txt_2)
	{
		//TextColorコンポーネント
		TweenColor tween = target.m_state_label.gameObject.GetComponent<TweenColor>();
		if (tween != null)
		{
			proc = new Procedure();
			// The first text keeps the label's current colour; the second uses cyan.
			altenator = new AlternatingText(txt_1, txt_2, Color.cyan, target.m_state_label, tween);
			// The alternation advances only while this component is enabled and its Update runs.
			proc.Func = altenator.Update;
		}
		else
		{
			target.m_state_label.text = txt_1;
		}
	}



	public virtual void Apply()
	{
	}


	/// <summary>
	/// この拡張が付与される時に呼ばれる
	/// </summary>
	private void OnEnable()
	{
	}



	/// <summary>
	/// ボタンを無効にしてクリックできなくします
	/// </summary>
	virtual protected void DisableButton()
	{
		// The handler is saved only once, so calling this again does not replace the saved handler
		// with null.
		if (target.eventClicked != null && tmpEvntClicked == null) { this.tmpEvntClicked = target.eventClicked; }
		target.eventClicked = null;
		button.defaultColor = button.disabledColor;
		button.SetState (UIButtonColor.State.Disabled, true);
		button.enabled = false;
		button.gameObject.GetComponent<UIButtonScale>().enabled = false;
		target.m_state_label.gameObject.SetActive (true);
	}

	virtual protected void DisableColor()
	{
		button.defaultColor = button.disabledColor;
		button.SetState( UIButtonColor.State.Disabled , true);
	}

	virtual protected void OnDisable()
	{
		if (tmpEvntClicked != null) { target.eventClicked = this.tmpEvntClicked; tmpEvntClicked = null; }
		button.defaultColor = defaultColor;

		// Passing through Disabled before Normal makes the restored default colour apply at once.
		button.SetState (UIButtonColor.State.Disabled, true);
		button.SetState (UIButtonColor.State.Normal, true);
		button.enabled = true;
		button.gameObject.GetComponent<UIButtonScale>().enabled = true;
		target.m_state_label.gameObject.SetActive (false);

		if (altenator != null) { altenator.ResetTweenDefault(); }
		// Clearing Func stops AlternatingText.Update from running. ResetTweenDefault has already
		// detached its finish callback.
		if (proc != null) { proc.Func = null; }
	}



}

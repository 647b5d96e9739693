/*
 * Base for message dialogs that pick one of several button layouts, fit the window to the message
 * and report the pressed button. SetTexts hides all buttons and selects the DialogDetail that
 * matches the Type. It applies any pending one-shot format arguments, sizes the scroll panel,
 * frame and window to the text, and finally binds the layout's buttons to OnReplied. A button
 * press stores its reply and closes the window. OnClosed then gives that stored reply to the
 * closed callback and destroys the window, so a close that never passes through OnReplied here
 * reports the initial Cancel.
 */
using System;
using UnityEngine;

public abstract class DialogBase : WindowContentBase
{
	/// <summary>
	/// SetTexts uses this to choose the layout. NoCancel, and any value without its own branch,
	/// gets the single-button SystemDialog layout.
	/// </summary>
	public enum Type
	{
		YesNo = 0,
		NoYes = 1,
		Confirm = 2,
		NoCancel = 3,
		AorB = 4
	}

	/// <summary>
	/// One button layout. Initialize stores the dialog's reply handler, activates its buttons and
	/// sets their labels. SetTexts copies m_enable_cancel to the window's close button.
	/// </summary>
	public abstract class DialogDetail
	{
		public bool m_enable_cancel = true;

		protected Action<WindowResponse.Reply> eventReply;

		public abstract void Initialize(Action<WindowResponse.Reply> callback, string btn_accept, string btn_deny = "");

		protected abstract void OnClicked(GameObject go);
	}

	/// <summary>
	/// Two buttons kept in their prefab places. Accept plays the select sound, deny plays the
	/// cancel sound, and a click from any other object sends no reply.
	/// </summary>
	[Serializable]
	public class NoYesDialog : DialogDetail
	{
		public UIEventListener m_button_accept;

		public UICustomLabel m_text_accept;

		public UIEventListener m_button_deny;

		public UICustomLabel m_text_deny;

		public override void Initialize(Action<WindowResponse.Reply> callback, string btn_accept, string btn_deny)
		{
			base.eventReply = callback;
			m_button_accept.onClick = OnClicked;
			m_button_deny.onClick = OnClicked;
			m_button_accept.gameObject.SetActive(true);
			m_button_deny.gameObject.SetActive(true);
			m_text_accept.SetTagText(btn_accept);
			m_text_deny.SetTagText(btn_deny);
		}

		protected override void OnClicked(GameObject go)
		{
			// One handler serves both buttons, so the sender is matched by GameObject instance ID.
			if (go.GetInstanceID() == m_button_accept.gameObject.GetInstanceID())
			{
				SeManager.PlaySelect();
				eventReply(WindowResponse.Reply.Accept);
			}
			else if (go.GetInstanceID() == m_button_deny.gameObject.GetInstanceID())
			{
				SeManager.PlayCancel();
				eventReply(WindowResponse.Reply.Deny);
			}
		}
	}

	/// <summary>
	/// Both choices play the select sound and reply Select1 or Select2. SetTexts passes its accept
	/// and deny strings as the first and second label.
	/// </summary>
	[Serializable]
	public class AorBDialog : DialogDetail
	{
		public UIEventListener m_button_select1;

		public UICustomLabel m_text_select1;

		public UIEventListener m_button_select2;

		public UICustomLabel m_text_select2;

		public override void Initialize(Action<WindowResponse.Reply> callback, string btn_select1, string btn_select2)
		{
			base.eventReply = callback;
			m_button_select1.onClick = OnClicked;
			m_button_select2.onClick = OnClicked;
			m_button_select1.gameObject.SetActive(true);
			m_button_select2.gameObject.SetActive(true);
			m_text_select1.SetTagText(btn_select1);
			m_text_select2.SetTagText(btn_select2);
		}

		protected override void OnClicked(GameObject go)
		{
			if (go.GetInstanceID() == m_button_select1.gameObject.GetInstanceID())
			{
				SeManager.PlaySelect();
				eventReply(WindowResponse.Reply.Select1);
			}
			else if (go.GetInstanceID() == m_button_select2.gameObject.GetInstanceID())
			{
				SeManager.PlaySelect();
				eventReply(WindowResponse.Reply.Select2);
			}
		}
	}

	/// <summary>
	/// Same replies and sounds as NoYesDialog, but the two buttons trade places.
	/// </summary>
	[Serializable]
	public class YesNoDialog : DialogDetail
	{
		public UIEventListener m_button_accept;

		public UICustomLabel m_text_accept;

		public UIEventListener m_button_deny;

		public UICustomLabel m_text_deny;

		public override void Initialize(Action<WindowResponse.Reply> callback, string btn_accept, string btn_deny)
		{
			base.eventReply = callback;
			// Swaps the two buttons' local positions on every Initialize call. Calling it twice on
			// the same layout puts them back in their prefab places.
			Vector3 deny_position = m_button_deny.transform.localPosition;
			Vector3 accept_position = m_button_accept.transform.localPosition;
			m_button_accept.transform.localPosition = deny_position;
			m_button_deny.transform.localPosition = accept_position;
			m_button_accept.onClick = OnClicked;
			m_button_deny.onClick = OnClicked;
			m_button_accept.gameObject.SetActive(true);
			m_button_deny.gameObject.SetActive(true);
			m_text_accept.SetTagText(btn_accept);
			m_text_deny.SetTagText(btn_deny);
		}

		protected override void OnClicked(GameObject go)
		{
			if (go.GetInstanceID() == m_button_accept.gameObject.GetInstanceID())
			{
				SeManager.PlaySelect();
				eventReply(WindowResponse.Reply.Accept);
			}
			else if (go.GetInstanceID() == m_button_deny.gameObject.GetInstanceID())
			{
				SeManager.PlayCancel();
				eventReply(WindowResponse.Reply.Deny);
			}
		}
	}

	/// <summary>
	/// One-button layout. Every click on its button replies Accept, and the deny string is ignored.
	/// </summary>
	[Serializable]
	public class ConfirmDialog : DialogDetail
	{
		public UIEventListener m_button_confirm;

		public UICustomLabel m_text_confirm;

		public override void Initialize(Action<WindowResponse.Reply> callback, string btn_accept, string btn_deny)
		{
			base.eventReply = callback;
			m_button_confirm.onClick = OnClicked;
			m_button_confirm.gameObject.SetActive(true);
			m_text_confirm.SetTagText(btn_accept);
		}

		protected override void OnClicked(GameObject go)
		{
			SeManager.PlaySelect();
			eventReply(WindowResponse.Reply.Accept);
		}
	}

	/// <summary>
	/// Same single-button behavior as ConfirmDialog, using its own prefab fields. It is reached
	/// through Type.NoCancel or any Type without its own branch.
	/// </summary>
	[Serializable]
	public class SystemDialog : DialogDetail
	{
		public UIEventListener m_button_confirm;

		public UICustomLabel m_text_confirm;

		public override void Initialize(Action<WindowResponse.Reply> callback, string btn_accept, string btn_deny)
		{
			base.eventReply = callback;
			m_button_confirm.onClick = OnClicked;
			m_button_confirm.gameObject.SetActive(true);
			m_text_confirm.SetTagText(btn_accept);
		}

		protected override void OnClicked(GameObject go)
		{
			SeManager.PlaySelect();
			eventReply(WindowResponse.Reply.Accept);
		}

		/// <summary>
		/// A system message on the system layer with an ok and a cancel button; a button without
		/// text is left out, and a single button uses this layout. With stay_open_on_cancel the
		/// message comes back after the cancel button's action.
		/// </summary>
		public static void Open(string message, Action opened, Action closed, Action okButton, string okText, Action cancelButton, string cancelText, bool stay_open_on_cancel)
		{
			bool has_ok = !string.IsNullOrEmpty(okText);
			bool has_cancel = !string.IsNullOrEmpty(cancelText);
			// Both texts set gives NoYes, with the ok text on accept and the cancel text on deny.
			// With only a cancel text the single button carries the cancel text instead.
			Type type = (has_ok && has_cancel) ? Type.NoYes : Type.NoCancel;
			DialogMessage.Open(type, message, string.Empty, has_ok ? okText : cancelText, has_ok ? cancelText : string.Empty, opened, (WindowResponse.Reply rep) =>
			{
				// With no ok text, the single button replies Accept, and that reply counts as
				// cancel. For example, okText empty and cancelText set: Accept makes has_ok false
				// and cancel true, so cancelButton runs.
				bool cancel = (rep == WindowResponse.Reply.Deny) || (rep == WindowResponse.Reply.Accept && !has_ok);
				if (rep == WindowResponse.Reply.Accept && has_ok && okButton != null) okButton();
				if (cancel && cancelButton != null) cancelButton();
				// Reopening with the same arguments replaces the call to closed. Therefore closed
				// runs only on a reply that does not loop back here.
				if (cancel && stay_open_on_cancel)
				{
					Open(message, opened, closed, okButton, okText, cancelButton, cancelText, stay_open_on_cancel);
					return;
				}
				if (closed != null) closed();
			}, NGUIText.Alignment.Center, UIAnchor.Side.Center, PANEL_TYPE.UI_SYSTEM, true);
		}
	}

	public NoYesDialog m_noYes;

	public YesNoDialog m_yesNo;

	public ConfirmDialog m_confirm;

	public AorBDialog m_aorb;

	public SystemDialog m_system;

	public UICustomLabel m_text;

	public Transform m_buttons;

	public Transform m_position_node;

	public UISprite m_text_frame;

	[SerializeField]
	protected UIScrollView m_scroll_view;

	/// <summary>
	/// Lower bound for the scroll panel. SetTexts clamps the text size up to this and down to the
	/// panel's current size.
	/// </summary>
	public Vector2 scroll_panel_size_min = new Vector2(350f, 170f);

	/// <summary>
	/// Added to the scroll panel's width and height to size the text frame.
	/// </summary>
	public Vector2 spacing_between_panel_frame = new Vector2(24f, 24f);

	/// <summary>
	/// Added to the frame width to get the window width.
	/// </summary>
	public float spacing_between_panel_window = 106f;

	protected WindowResponse m_response = new WindowResponse();

	/// <summary>
	/// Starts as Cancel and is overwritten only in OnReplied. OnClosed passes whatever value it
	/// holds to the closed callback.
	/// </summary>
	protected WindowResponse.Reply m_reply = WindowResponse.Reply.Cancel;

	/// <summary>
	/// One-shot format arguments for the message. Being static, they are used and then cleared by
	/// whichever dialog calls SetTexts next.
	/// </summary>
	private static string[] s_context_args;

	/// <summary>
	/// One-shot format arguments for the accept label. They work like s_context_args: the next
	/// SetTexts call uses and clears them.
	/// </summary>
	private static string[] s_btn_accept_args;

	public static void SetContextFormatStrings(params string[] args)
	{
		s_context_args = args;
	}

	public static void SetButtonAcceptFormatString(params string[] args)
	{
		s_btn_accept_args = args;
	}

	public void SetTexts(Type dialog_type, string context, string title, string btn_accept, string btn_deny = "", NGUIText.Alignment alignment = NGUIText.Alignment.Left)
	{
		// Hides every button child first. Only the chosen layout's buttons, activated in its
		// Initialize, are shown.
		NGUITools.SetActiveChildren(m_buttons.gameObject, false);
		DialogDetail dialogDetail = null;
		if (dialog_type == Type.NoYes)
		{
			dialogDetail = m_noYes;
		}
		else if (dialog_type == Type.YesNo)
		{
			dialogDetail = m_yesNo;
		}
		else if (dialog_type == Type.Confirm)
		{
			dialogDetail = m_confirm;
		}
		else if (dialog_type == Type.AorB)
		{
			dialogDetail = m_aorb;
		}
		else
		{
			dialogDetail = m_system;
		}
		m_text.alignment = alignment;
		// string.Format throws FormatException when the text refers to more arguments than were
		// set. In that case the arguments stay stored, because they are cleared only after a
		// successful format.
		if (s_context_args != null)
		{
			context = string.Format(context, s_context_args);
			s_context_args = null;
		}
		if (s_btn_accept_args != null)
		{
			btn_accept = string.Format(btn_accept, s_btn_accept_args);
			s_btn_accept_args = null;
		}
		ColorCode.ApplyColor_String(ref context, ColorType.JackBlack);
		m_window_title = title;
		m_text.SetTagText(context);
		// Example with a 600 by 300 panel: printed width 500 and text height 100 give width 500
		// and height 170, the minimum. That leaves unused_height 130, so the window shrinks by
		// 130.
		Vector2 printed_size = NGUIText.CalculatePrintedSize(m_text.text);
		float width = Mathf.Clamp(printed_size.x, scroll_panel_size_min.x, m_scroll_view.panel.width);
		float height = Mathf.Clamp((float)m_text.height, scroll_panel_size_min.y, m_scroll_view.panel.height);
		float unused_height = m_scroll_view.panel.height - height;
		m_text.width = (int)width;
		// Labels with inline icons get their text set a second time, after the width change above.
		if (m_text.m_icons != null && 0 < m_text.m_icons.Length)
		{
			m_text.SetTagText(context);
		}
		int margin = 5;
		// The panel is placed at x 0, keeps its clip-region y, and is 5 units wider than the text.
		m_scroll_view.panel.SetRect(0f, m_scroll_view.panel.baseClipRegion.y, width + (float)margin, height);
		m_text_frame.width = (int)(m_scroll_view.panel.width + spacing_between_panel_frame.x);
		m_text_frame.height = (int)(m_scroll_view.panel.height + spacing_between_panel_frame.y);
		m_window_size.x = (float)m_text_frame.width + spacing_between_panel_window;
		// Only the height shrinks by the unused space; the width is rebuilt from the frame.
		m_window_size.y = m_window_size.y - unused_height;
		m_window.SetSize(this);
		// With the example's unused_height of 130, the scroll view and frame move down 65 and
		// m_position_node moves up 65. This keeps the content centered in the shorter window.
		m_scroll_view.transform.localPosition += Vector3.up * (0f - unused_height * 0.5f);
		m_text_frame.transform.localPosition += Vector3.up * (0f - unused_height * 0.5f);
		m_position_node.transform.localPosition += Vector3.up * (unused_height * 0.5f);
		// Text taller than the panel scrolls. A top pivot and ResetPosition show its first lines.
		if (m_scroll_view.panel.height < (float)m_text.height)
		{
			m_scroll_view.contentPivot = UIWidget.Pivot.Top;
			m_scroll_view.ResetPosition();
		}
		// The close button follows the chosen layout's m_enable_cancel, which defaults to true.
		m_enable_x_button = dialogDetail.m_enable_cancel;
		SetWindow(m_window);
		// Buttons are bound last, after SetWindow, and every layout reports through OnReplied.
		dialogDetail.Initialize(OnReplied, btn_accept, btn_deny);
	}

	/// <summary>
	/// A null argument keeps the callback already stored, so callbacks cannot be cleared through
	/// this method.
	/// </summary>
	public void SetDelegate(Action opened, Action<WindowResponse.Reply> closed)
	{
		if (opened != null)
		{
			m_response.eventOpend = opened;
		}
		if (closed != null)
		{
			m_response.eventClosed = closed;
		}
	}

	/// <summary>
	/// The reply is stored before Close, so OnClosed hands this reply to the closed callback
	/// instead of Cancel.
	/// </summary>
	protected override void OnReplied(WindowResponse.Reply rep)
	{
		m_reply = rep;
		Close();
		base.OnReplied(rep);
	}

	protected override void OnOpend()
	{
		base.OnOpend();
		m_response.eventOpend();
	}

	/// <summary>
	/// The closed callback gets the stored reply before the window is destroyed. Each dialog is
	/// therefore shown once, and showing it again needs a new Open call.
	/// </summary>
	protected override void OnClosed()
	{
		base.OnClosed();
		m_response.eventClosed(m_reply);
		DestroyWindow();
	}
}

using System;

/// <summary>
/// The reply of a window and its open/close events. The events default to no-ops so windows can
/// call them without a null check.
/// </summary>
public class WindowResponse
{
	public Action eventOpend = () => { };
	public Action<Reply> eventClosed = (Reply rep) => { };

	/// <summary>
	/// Callers spell the positive reply of the accept button in several ways (Yes, OK, Positive,
	/// DECIDE, ...) and the negative one as No; those spellings share the value of Accept and Deny.
	/// </summary>
	public enum Reply
	{
		Cancel = 0,
		Accept,
		Deny,
		Select1,
		Select2,

		Yes = Accept,
		YES = Accept,
		Ok = Accept,
		OK = Accept,
		Ok0 = Accept,
		Positive = Accept,
		POSITIVE = Accept,
		PositiveReply = Accept,
		RESPONSE_OK = Accept,
		DECIDE = Accept,
		Confirm = Accept,
		ACTION_0 = Accept,
		Left = Accept,
		No = Deny,
	}
}

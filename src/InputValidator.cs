/// <summary>
/// Checks and cleans text typed by the player.
/// </summary>
public static class InputValidator
{
	/// <summary>
	/// UIInput.onValidate: control characters and the halves of surrogate pairs (emoji and other
	/// characters outside the basic plane) are dropped; any other typed character is kept.
	/// </summary>
	public static char OnValidate_HasCharacter(string text, int charIndex, char addedChar)
	{
		if (char.IsControl(addedChar) || char.IsSurrogate(addedChar))
		{
			return (char)0;
		}
		return addedChar;
	}

	/// <summary>
	/// Turns the string tags of the text (&lt;icon=...&gt; and the like) into plain text, so text
	/// from a player is shown as typed.
	/// </summary>
	public static string Escape(string text)
	{
		return StringTagProcessor.Escape(text, string.Empty);
	}
}

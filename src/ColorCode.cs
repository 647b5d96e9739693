using UnityEngine;

/// <summary>
/// Text colours of the ColorType table: NGUI colour markup for strings, and label colours.
/// </summary>
public static class ColorCode
{
	private const string COLOR_CODE_FORMAT = "[{0}]{1}[-]";

	/// <summary>
	/// Wraps text as "[RRGGBB]text[-]"; a null or empty text comes back unchanged.
	/// </summary>
	public static string GetTextColorCode(string text, ColorType type)
	{
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}
		return string.Format(COLOR_CODE_FORMAT, ((int)type).ToString("X6"), text);
	}

	public static void ApplyColor_String(ref string text, ColorType type)
	{
		text = GetTextColorCode(text, type);
	}

	/// <summary>
	/// Sets the label colour, which stays until the label's colour is set again.
	/// </summary>
	public static void ApplyColor_Label(UILabel label, ColorType type)
	{
		int rgb = (int)type;
		label.color = new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f);
	}
}

// Stands in for the NGUI toolkit: NGUIText, the text measurer. Glyphs have plain metrics: a wide
// (CJK, full-width) character is fontSize across, any other is half of it; a line is fontSize high.
using UnityEngine;

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center }

	public static int fontSize = 16;

	public static void Prepare(string text) { }

	public static float GetGlyphWidth(int ch, int prev)
	{
		return (ch >= 0x1100) ? fontSize : fontSize * 0.5f;
	}

	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		float maxX = 0f, x = 0f;
		int lines = 1;
		foreach (char c in text)
		{
			if (c == '\n') { maxX = Mathf.Max(maxX, x); x = 0f; ++lines; continue; }
			x += GetGlyphWidth(c, 0);
		}
		maxX = Mathf.Max(maxX, x);
		return new Vector2(maxX, lines * fontSize);
	}

	/// <summary>Adds the top-left position of each printed character (y goes down) and its index in text.</summary>
	public static void PrintCharacterPositions(string text, BetterList<Vector3> verts, BetterList<int> indices)
	{
		float x = 0f, y = 0f;
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (c == '\n') { x = 0f; y -= fontSize; continue; }
			verts.Add(new Vector3(x, y));
			indices.Add(i);
			x += GetGlyphWidth(c, 0);
		}
	}
}

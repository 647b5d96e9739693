// Stands in for the NGUI toolkit: UILabel, a text widget. It keeps its text and style and measures the
// text with NGUIText's plain metrics; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Outline }
	public enum Overflow { ShrinkContent, ResizeFreely }

	public delegate void OnChange();

	string mText = string.Empty;
	int mFontSize = 16;

	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public Color effectColor = Color.black;
	public Effect effectStyle = Effect.None;
	public Overflow overflowMethod = Overflow.ShrinkContent;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
	public int maxLineCount = 0;
	/// <summary>Told after the text has changed (and the label has taken its new size).</summary>
	public OnChange onChange;

	public string text
	{
		get { return mText; }
		set
		{
			value = value ?? string.Empty;
			if (mText == value) return;
			mText = value;
			if (overflowMethod == Overflow.ResizeFreely) FitToText();
			if (onChange != null) onChange();
		}
	}

	public Vector2 printedSize
	{
		get
		{
			UpdateNGUIText();
			return NGUIText.CalculatePrintedSize(mText);
		}
	}

	/// <summary>Loads this label's settings into NGUIText, which measures with the last settings loaded.</summary>
	public void UpdateNGUIText()
	{
		NGUIText.fontSize = mFontSize;
	}

	/// <summary>Moves printed positions (laid out from the top-left) to the label's pivot; returns the offset.</summary>
	public Vector2 ApplyOffset(BetterList<Vector3> verts, int start)
	{
		Vector2 po = pivotOffset;
		float fx = -po.x * mWidth;
		float fy = (1f - po.y) * mHeight;
		for (int i = start; i < verts.size; ++i)
		{
			Vector3 v = verts[i];
			v.x += fx;
			v.y += fy;
			verts[i] = v;
		}
		return new Vector2(fx, fy);
	}

	public override void MakePixelPerfect()
	{
		if (overflowMethod == Overflow.ResizeFreely) FitToText();
		base.MakePixelPerfect();
	}

	/// <summary>Takes the printed size of the text as the label's size.</summary>
	void FitToText()
	{
		Vector2 size = printedSize;
		width = Mathf.RoundToInt(size.x);
		height = Mathf.RoundToInt(size.y);
	}
}

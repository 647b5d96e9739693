/*
 * NGUI label that runs tagged text through StringTagProcessor. It keeps the source text, the
 * processed text and an updatable tag string. Icon objects from the previous text are destroyed
 * before new text is set.
 */
using System;
using UnityEngine;

public class UICustomLabel : UILabel
{
	public string translatedText
	{
		private set;
		get;
	}

	public string originalText
	{
		private set;
		get;
	}

	public string updatableTagText
	{
		private set;
		get;
	}

	public string inspectorText;

	[HideInInspector]
	public GameObject[] m_icons;

	public IconPlace[] m_placer;

	protected override void Awake ()
	{
		// Clear makes the strings empty, so SetTagText can read translatedText.Length.
		if (translatedText == null)
			Clear ();
		base.Awake ();
	}

	void OnDestory()
	{
		foreach( var box in m_placer)
		{
			box.icon = null;
		}
		m_placer = null;
	}

	protected override void OnStart()
	{
		base.OnStart ();

		// Only in play mode, and only while the label still shows the inspector text, is that text
		// sent through tag processing.
		if (Application.isPlaying && inspectorText == text && inspectorText != string.Empty)
		{
			SetTagText(inspectorText);
		}
	}

	public string SetTagText( string str )
	{
		if (translatedText == null)
			Clear ();
		// Old icons are removed only when a translation has been stored before.
		if (0 < translatedText.Length)
			ClearIcons ();

		// Text without '<' skips processing and clears updatableTagText; translatedText and
		// originalText keep their earlier values.
		if (!string.IsNullOrEmpty (str) && str.Contains ("<"))
		{
			string update_tag;
			translatedText = StringTagProcessor.Process (str, this, out update_tag);
			originalText = str;
			updatableTagText = update_tag;
			if (text != translatedText)
				text = translatedText;
			return translatedText;
		}
		updatableTagText = string.Empty;
		text = str;
		return str;

	}

	void ClearIcons()
	{
		// アイコンを全部消す
		if (m_icons != null)
		{
			foreach (var icon in m_icons)
			{
				// Destroy is used in play mode, DestroyImmediate in edit mode.
				if (Application.isPlaying)
				{
					GameObject.Destroy(icon);
				}
				else
				{
					GameObject.DestroyImmediate(icon);
				}
			}
			m_icons = null;
		}
	}

	public void Clear ()
	{
		ClearIcons ();
		updatableTagText = string.Empty;
		translatedText = string.Empty;
		originalText = string.Empty;
		m_icons = null;
	}

	public void UpdateTagValue ()
	{
		if (updatableTagText != string.Empty)
		{
			// Translates the stored tag string again, so values behind the tags are refreshed
			// without reprocessing the source.
			translatedText = StringTagProcessor.Translate (updatableTagText);
			text = translatedText;
		}
	}

	public override void OnFill( BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols )
	{
		base.OnFill( verts , uvs , cols );
	}

    public Vector2 ApplyOffset(BetterList<Vector3> vertices, int start)
    {
        return base.ApplyOffset(vertices, start);
    }
}

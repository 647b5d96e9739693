// Stands in for the NGUI toolkit: UISprite, UITexture, UIAtlas and UISpriteData. Sprites keep their
// atlas, sprite name and fill; textures keep their texture and flip; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	public float fillAmount = 1f;

	/// <summary>Takes the size of the sprite in the atlas.</summary>
	public override void MakePixelPerfect()
	{
		UISpriteData sp = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sp != null) SetDimensions(sp.width, sp.height);
		base.MakePixelPerfect();
	}
}

public class UITexture : UIWidget
{
	public enum Flip { Nothing, Horizontally }

	public Flip flip = Flip.Nothing;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		foreach (UISpriteData sp in spriteList)
			if (sp.name == name) return sp;
		return null;
	}
}

public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}

/*
 * Gacha banner: a type, top and background images, five numbered images and a message.
 */
using System;

[Serializable]
public class SvGachaBanner
{
	public int banner_type;
	public string img_top;
	public string img_bg;
	public string img_1;
	public string img_2;
	public string img_3;
	public string img_4;
	public string img_5;
	public string message;
}

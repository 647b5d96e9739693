/*
 * Plain data tying a UI icon to placement and text-replacement settings.
 */
using UnityEngine;

public class IconPlace
{
	public UIIcon icon;
	public int start_idx;

	//各要素間の隙間の広さ
	public float space_center;
	
	//置き換え文字列
	public string replacer;

	//置き換え文字列
	public string replace_str;
}

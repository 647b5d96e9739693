/*
 * Shows a free-form message cell in a lineup table. Create returns null for null or empty text;
 * otherwise it instantiates the info prefab and hands the text to a tag-aware label. Callers
 * attach the cell with SetParent, which resets local scale and position.
 */
using UnityEngine;

public class GachaBoxLineupInfo : MonoBehaviour {

	[SerializeField] private UICustomLabel m_label_info;

	public void SetInfoText(string text){
		m_label_info.SetTagText(text);
	}

	public void SetParent(Transform parent)
	{
		this.transform.parent = parent;
		this.transform.localScale    = Vector3.one;
		this.transform.localPosition = Vector3.zero;
	}

	public static GachaBoxLineupInfo Create(string text)
	{
		if(string.IsNullOrEmpty(text)) { return null; }
		GameObject prefab = (GameObject)ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Gacha/box_gacha_info.prefab");
		GameObject obj = Instantiate(prefab);
		var cell = obj.GetComponent<GachaBoxLineupInfo>();
		cell.SetInfoText(text);
		return cell;
	}

}

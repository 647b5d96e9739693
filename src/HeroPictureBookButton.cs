/*
 * Opens a web page for the hero given to SetData when clicked, in a dialog created inside a named
 * UI group. That group is cleared when the page signals close.
 */
using UnityEngine;

public class HeroPictureBookButton : MonoBehaviour
{
	[SerializeField]
	UIEventListener m_button;
	private int m_hero_id;

	private void Awake()
	{
		if(null != m_button)
		{
			m_button.onClick = this.OnClick_PictureBook;
		}
	}

	public void SetData(int hero_id)
	{
		m_hero_id = hero_id;
	}

	private void OnClick_PictureBook(GameObject go)
	{
		SeManager.PlayOpenWindow();

		const string group = "hero_picture_book";
		UIManager.BeginGroup(group);

		GameObject obj = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Sim/hero_picturebook.prefab", PANEL_TYPE.UI_DIALOG);

		UIManager.EndGroup();

		HeroPictureBookWebview webview = obj.GetComponent<HeroPictureBookWebview>();
		webview.Open(m_hero_id);
		webview.eventClose = () => { UIManager.ClearGroup(group); };
	}
}

/*
 * Opens the hero picture-book web dialog for the icon's SvData id, wired in Start to long press or
 * to click. The dialog is created inside the UI group hero_picture_book, and its close event
 * clears that group.
 */
using UnityEngine;

[RequireComponent(typeof(HeroIcon))]
public class HeroIconExtend_PictureBook : MonoBehaviour
{
	HeroIcon target;
	public System.Action onClosed;

	// 長押しで開くかどうか
	// true...長押しで詳細
	// false..長押しで詳細画面の時有効だったボタンの機能を実行
	public bool openByLongPush = true;

	void Start()
	{
		target = GetComponent<HeroIcon>();

		// openByLongPush is read only here, so changing it after Start has no effect.
		if (openByLongPush)
		{
			target.eventLongPush = (icon) =>
			{
				OpenPictureBook();
			};
		}
		else
		{
			target.eventClicked = (icon) =>
			{
				OpenPictureBook();
			};
		}
	}

	void OpenPictureBook()
	{
		/* 武将情報を開く時と同じようにする */
		SeManager.PlayOpenWindow();

		UIManager.BeginGroup("hero_picture_book");

		GameObject dialog = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Sim/hero_picturebook.prefab",
			PANEL_TYPE.UI_DIALOG);

		UIManager.EndGroup();

		HeroPictureBookWebview webview = dialog.GetComponent<HeroPictureBookWebview>();

		webview.Open(target.SvData.id);
		webview.eventClose = delegate
		{
			UIManager.ClearGroup("hero_picture_book");
		};
	}
}

using UnityEngine;
using System.Collections;

/**
	酒場(スカウト)画面
	The shop built is the one s_shoptype names, set by the caller before the scene change; the
	next visit is the scout shop again.
*/
public class ScoutMain : SceneObject
{
	public enum ShopType
	{
		Scout,
		DecoPointShop,
	}

	public static ShopType s_shoptype = ShopType.Scout;

	private static readonly string[] UI_PATH = new string[]
	{
		"Assets/Resources/Prefabs/Interfaces/Scout/ScoutUIRoot.prefab",
		"Assets/Resources/Prefabs/Interfaces/Scout/DecoPointShopUIRoot.prefab",
	};

	private FullWindow	bar_top;

	private IEnumerator Start()
	{
		while( DataTableManager.IsLoading() == true)
		{
			yield return null;
		}

		UIManager.BeginGroup( "scout");

		UIManager.Create( UI_PATH[(int)s_shoptype]);
		s_shoptype = ShopType.Scout;

		// ヘッダバー
		GameObject go = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab", null, "bar_top");
		bar_top = go.GetComponent<FullWindow>();
		bar_top.BgVisible = false;
		bar_top.CloseButtonDelegate = OnClicked_BackScene;

		UIManager.EndGroup();

		// 静的クリアは各SceneObjectにて行う
		StaticManager.Push( this.gameObject);
	}

	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();
		// 静的クリア
		StaticManager.Pop( this.gameObject);
	}

	private void OnClicked_BackScene(GameObject btn)
	{
		SceneManager.BackScene();
	}
}

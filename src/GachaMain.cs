/*
 * Scene controller for the gacha screen. A Start coroutine loads the background texture, starts
 * the scene music, waits for the data tables and creates the large or standard UI prefab. Once the
 * intro tutorial is done, it requests the gacha list from the server. The response fills the UI
 * and then evaluates insertion dialogs. On destroy the controller stops sound effects, aborts a
 * pending request and releases the background bundle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

public class GachaMain : SceneObject
{
	const string BG_NAME = "bg_41.png";

	public bool develop = false;

	[HideInInspector]
	public GachaUI m_ui_main;

	SvGachaPack[] m_gacha_list;
	ConnectBase m_connect = null;
	/// <summary>
	/// Stays empty until Start sets it, so teardown unloads the background only after a load was
	/// requested.
	/// </summary>
	string bg_path = string.Empty;

	protected override void OnSingletonAwake()
	{
	}

	protected override void OnSingletonDestroy()
	{
		SeManager.StopSE();

		if (m_connect != null && m_connect.IsConnecting)
		{
			m_connect.Abort();
		}

		if (!string.IsNullOrEmpty(bg_path))
		{
			AssetBundleManager.UnloadFile(bg_path);
		}

		if (!AssetBundleManager.EnableCache)
		{
			SimGround.EnableDestoryWhenChangeScene();
		}

		base.OnSingletonDestroy();
	}

	public override void OnRebootTransition()
	{
		SimGround.EnableDestoryWhenChangeScene();
	}

	IEnumerator Start()
	{
		bg_path = "Assets/Download/Textures/Drama/Bg/bg_41.png";

		var itr = AssetBundleManager.WaitForLoad(bg_path);
		while (itr.MoveNext())
		{
			yield return null;
		}

		BgmManager.StartScene("gacha");
		while (DataTableManager.IsLoading())
		{
			yield return null;
		}

		string prefab = string.Empty;
		if (GachaUI.isNewWindow)
		{
			prefab = "Assets/Resources/Prefabs/Interfaces/Gacha/GachaUIRoot_Large.prefab";
		}
		else
		{
			prefab = "Assets/Resources/Prefabs/Interfaces/Gacha/GachaUIRoot.prefab";
		}

		GameObject obj = UIManager.Create(prefab);
		m_ui_main = obj.GetComponent<GachaUI>();
		m_ui_main.m_gacha_bg.mainTexture = (Texture2D)ResourceLoader.Load(bg_path);

		m_connect = new ConnectBase();

		if (TutorialManager.IsIntroDone)
		{
			m_connect.Request(GameGachaRequest.Create(), OnGetGachaList, true, false);
		}
	}

	void OnGetGachaList(bool success, ServerWebResponse resp)
	{
		if (success)
		{
			// The callback can arrive after the scene object is destroyed. Unity's overloaded
			// equality makes a destroyed object compare equal to null, so the handler stops here.
			if (this == null) return;

			GameGachaResponse test = (GameGachaResponse)resp;
			m_gacha_list = test.packs;

			m_ui_main.SetGachaList(m_gacha_list);

			SingletonBase<DialogInsertionManager>.Instance.EvalInsertion(
				InsertionPlaceDef.PUB,
				InsertionDialogType.CpShopOffer,
				InsertionDialogType.TodaysNews);

		}
	}
}

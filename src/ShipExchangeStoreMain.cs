/*
 * A scene object that builds the ship exchange store UI when its singleton wakes. Scene loading
 * counts as done only once the UI exists and reports its own load finished. The SE is stopped when
 * the singleton is destroyed.
 */
using UnityEngine;

/// <summary>
/// 船交換所
/// </summary>
public class ShipExchangeStoreMain : SceneObject
{
	private ShipExchangeStoreUI m_ui_main;
	
	/// <summary>
	/// UI表示するタブ
	/// </summary>
	public static ExchangeStoreUI.Tab s_tab;
	
	public override bool IsSceneLoadCompleted()
	{
		if(m_ui_main != null)
		{
			return m_ui_main.IsLoadFinished();
		}
		return false;
	}

	protected override void OnSingletonAwake()
	{
		// The UI is built before the base awake runs, so m_ui_main is set before the scene checks
		// whether loading is done.
		CreateUI();
		base.OnSingletonAwake();
	}

	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();
		SeManager.StopSE();
	}

	public override void OnRebootTransition()
	{
	}

	private void OnDestroy()
	{
	}
	
	private void CreateUI()
	{
		UIManager.BeginGroup("ship_exchange_store");
		GameObject exchange_store_obj = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Dockyard/ship_exchange_store.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center);
		m_ui_main = exchange_store_obj.GetComponent<ShipExchangeStoreUI>();
		UIManager.EndGroup();

		m_ui_main.InitUI();
	}
}

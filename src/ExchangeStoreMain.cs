/*
 * Scene object for the exchange store. On singleton awake it creates the store UI prefab and
 * starts it on the tab held in s_tab. It reports the scene as loaded only after that UI has
 * applied its first lineup.
 */
using UnityEngine;

public class ExchangeStoreMain : SceneObject
{
	ExchangeStoreUI m_ui_main = null;

	/// <summary>
	/// ExchangeStoreUtil.ChangeScene sets this before the scene switch, and ExchangeStoreUI.InitUI
	/// reads it.
	/// </summary>
	public static ExchangeStoreUI.Tab s_tab;

	public override bool IsSceneLoadCompleted()
	{
		return m_ui_main != null ? m_ui_main.IsLoadFinished() : false;
	}
	
	protected override void OnSingletonAwake()
	{
		this.CreateUI();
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

	void OnDestroy()
	{
		
	}

	void CreateUI()
	{
		UIManager.BeginGroup("exchange_store");
		GameObject ui_main_ = UIManager.Create("Assets/Resources/Prefabs/Interfaces/ExchangeStore/exchange_store_main.prefab", PANEL_TYPE.UI_MAIN);
		this.m_ui_main = ui_main_.GetComponent<ExchangeStoreUI>();
		UIManager.EndGroup();

		this.m_ui_main.InitUI();
	}
}

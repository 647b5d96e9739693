using UnityEngine;
using System;

/// <summary>
/// ギルドプロフィールメニュー.
/// </summary>
public class GuildProfileMenu : MonoBehaviour
{
	public GuildProfileMenu_base m_current = null;
	Procedure m_proc = new Procedure();
	
	void Update()
	{
		m_proc.Execute();
	}
	
	/// <summary>
	/// Leader menus cover every role value up to SUB_LEADER, which means lower values rank higher.
	/// </summary>
	public static GuildProfileMenu Create(int roll_status)
	{
		GuildProfileMenu_base menu_base = null;
		if(roll_status <= GameDef.GUILD_MEMBER_STATUS_SUB_LEADER){
			// リーダー.
			menu_base = GuildProfileMenu_Leader.Create();
		}
		else{
			// 一般メンバー.
			menu_base = GuildProfileMenu_Member.Create();
		}

		if(menu_base == null){
			return null;
		}

		menu_base.Setup();
		
		// The controller is added onto the menu object itself, so it lives and dies with that
		// object.
		GuildProfileMenu menu = menu_base.gameObject.AddComponent<GuildProfileMenu> ();
		menu.m_current = menu_base;
		return menu;
	}
	
	/// <summary>
	/// メニューの表示を行います.
	/// 閉じるモーションも同時に行う処理. ウインドウ自体は消えません.
	/// </summary>
	/// <param name="active">ON/OFF.</param>
	public void SetActive(bool active)
	{
		if(active){
			Open();
		}
		else{
			Close();
		}
	}
	
	//メニューを開く
	private void Open()
	{
		//ウインドウは常に表示
		this.gameObject.SetActive(true);
		
		//開く演出を再生
		foreach (UITweener panel in m_current.TweensIn) {
			// Each tween is rewound first, so reopening during a close animation still plays from
			// the start.
			panel.ResetToBeginning();
			panel.PlayForward();
		}
		
		m_proc.Func = WaitOpen;
	}


	//wait.
	private void WaitOpen() 
	{
		// Waits until every open tween has disabled itself, which is how it signals that it has
		// finished.
		foreach (UITweener panel in m_current.TweensIn) {
			if(panel.enabled){
				return;
			}
		}
		// Opening only clears the step. Closing below also hides the object, once the out tweens
		// have ended.
		m_proc.Func = null;
	}

	//メニューを閉じる
	private void Close()
	{
		//閉じる演出を再生
		foreach (UITweener panel in m_current.TweensOut) {
			panel.ResetToBeginning();
			panel.PlayForward();
		}
		
		m_proc.Func = WaitClose;
	}
	
	
	//wait.
	private void WaitClose() 
	{
		foreach (UITweener panel in m_current.TweensOut) {
			if(panel.enabled){
				return;
			}
		}
		m_proc.Func = null;
		this.gameObject.SetActive(false);
	}
}

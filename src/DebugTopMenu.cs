/*
 * Draws the first page of the client debug menu: a scrolling column of buttons for the other
 * menus, a Close button, a GetUserData button, and status labels stacked along the bottom edge.
 * The buttons come from manager.debug_menu and switch state through manager.CreateGUIButton.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
///
///     クライアントデバッグメニューの最初に表示するメニュー
/// 
///////////////////////////////////////////////////////////////////////////////
public class DebugTopMenu : AbstractDebugMenu
{
	//---------------------------------------------------
	private struct TimeDebugButton
	{
		public string	name;
		public long		offset;
	}
	//---------------------------------------------------
	
	string m_account_id;								//	IDの表示用(暫定)
	private Vector2 m_scroll_pos = Vector2.zero; 		//	スクロールビューのスクロール値を保存しておくもの
	public DebugTopMenu()
	{
	}
	public override void OnGUI()
	{
		float x = 50;
		float y = 50;
		float width = 0;
		float height = 80;
		
		AbstractDebugMenu[] menu = manager.debug_menu;
		
		GUILayout.BeginVertical();
		m_scroll_pos = GUILayout.BeginScrollView(m_scroll_pos);
		// Starting at 1 gives the entry at index 0 no button; the PlayerParam entry is skipped
		// too.
		for( int i = 1; i < menu.Length; ++i)
		{
			int index = i-1;
			var m = menu[i];
			if(m.ThisState() == DebugState.PlayerParam )
			{
				continue;
			}
			manager.CreateGUIButton( m.GetMenuName(), m.ThisState(), GUILayout.Width(200.0f), GUILayout.Height(100.0f));
			GUILayout.FlexibleSpace();
		}
		GUILayout.EndScrollView();
		GUILayout.EndVertical();
		
		// The Close button comes from a fixed slot in debug_menu, so reordering that array changes
		// what this button opens.
		var close = menu[12];
		Rect Rs = manager.GetRectBasedOnScreenSize(Screen.width, -150, 0, 180);
		manager.CreateGUIButton( Rs, close.GetMenuName(), close.ThisState());


		//+++    ユーザーデータを取得するデバッグメニュー++++++++
		Rect getDataRect = manager.GetRectBasedOnScreenSize(Screen.width, -150, 0f, 180 + height);
		if (GUI.Button(getDataRect, "GetUserData"))
		{
			ConnectBase Connector = new ConnectBase();
			// A fresh ConnectBase per click with a null callback: the request is sent, and its
			// response is not handled here.
			Connector.Request(GameGetUserDataRequest.Create(), null);
		}
		
		// The ID is read only while the cached value is empty, so a later change to account_id is
		// not shown.
		if (string.IsNullOrEmpty(m_account_id))
		{
			m_account_id = PlayerPrefs.GetString("account_id");
		}
		
		GUI.Label(new Rect(0f, Screen.height - 20f, 100f, 20f), "ID:" + m_account_id);
		
		//---------------------------------------------------
		//シーン読み込み時間
		GUI.Label(new Rect(0f, Screen.height - 20f * 2, 640f, 20f),AssetBundleManager.m_LoadTimeText);
		
		//シーン遷移時間
		GUI.Label(new Rect(0f, Screen.height - 20f * 3, 640f, 20f),SceneManager.m_ChangeSceneTimeText);

		// Local Asset Cache.
		GUI.Label(new Rect(0.0f, Screen.height - 20f * 4, 640f, 20f),"CACHED ASSETS=" + AssetBundleData.GetCachedSize().ToString());
	}
	public override string GetMenuName(){ return "Top"; }
	public override DebugState ThisState() { return DebugState.Top; }
	public override DebugState PrevState() { return DebugState.Close;	}
	
}

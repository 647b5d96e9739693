/*
 * Shows the ships just obtained, one at a time. Open stores the id list and shows the first ship.
 * The OK button and every close button call Close, which moves to the next ship. After the last
 * one, Close either starts a tutorial or reports Deny to the listener and closes. The static
 * Instance lets static helpers reach the live window. When the window opens, the last quest id
 * decides whether a tutorial or a drama starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapShipGotWindow : WindowContentBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. GetOkButton and SetOpenedDelegate dereference it, so
	/// they need a live window.
	/// </summary>
	public static MapShipGotWindow Instance;

	int m_ship_num;
	int m_current_ship;
	int[] m_ship_ids;

	[SerializeField]
	protected UILabel m_ship_name;
	
	[SerializeField]
	protected UIEventListener m_ok_button;
	
	[SerializeField]
	protected AsyncTexture m_ship_texture;

	// event handler
    public event Action<WindowResponse.Reply> eventWindowResponce;

	static public GameObject GetOkButton()
	{
		return Instance.m_ok_button.gameObject;
	}

	public static void SetOpenedDelegate(Action opened)
	{
		Instance.m_window.OpenedDelegate += opened;
	}

	// work
    Dictionary<int, string> m_drama = new Dictionary<int, string>()
    {
		{ 107, "Tutorial/ingame/map_05" },
		{ 110, "Tutorial/ingame/map_06" },
		{ 207, "Tutorial/ingame/map_07" },
		{ 212, "Tutorial/ingame/map_08" },
		{ 314, "Tutorial/ingame/map_09" },
		{ 427, "Tutorial/ingame/map_10" },
		{ 415, "Tutorial/ingame/map_11" },
		{ 219, "Tutorial/ingame/map_12" },
		{ 516, "Tutorial/ingame/map_13" },
		{ 616, "Tutorial/ingame/map_14" },
		{ 629, "Tutorial/ingame/map_15" },
		{ 719, "Tutorial/ingame/map_23" }
    };

	// method
    //-----------------------------------------------------
    protected override void Awake()
    {
        Instance = this;

        m_ok_button.onClick = OnClickOK;

        base.Awake();
    }
    //-----------------------------------------------------
    void OnDestroy()
    {
        Instance = null;
    }
    //-----------------------------------------------------
    protected override void OnOpend()
    {
        // For quest 104, the close button stays disabled as Open left it. Every other branch
        // re-enables it.
        if (QuestUtil.GetLastQuestId() == 104)
        {	// チュートリアルレース出撃完了
            TutorialManager.RequestTutorial_Ingame(new TutorialIngameDef[] { TutorialIngameDef.MAP_Scout });
        }
        else if (m_drama.ContainsKey( QuestUtil.GetLastQuestId() ))
        {
            DramaDataManager.Instance.Load(m_drama[QuestUtil.GetLastQuestId()], true);
            m_window.EnableCloseButton = true;
        }
        else
        {
            m_window.EnableCloseButton = true;
        }
        base.OnOpend();
    }
    //-----------------------------------------------------
    protected override void OnClosed()
    {
        base.OnClosed();
        // Closing destroys the window, which also drops the listener.
        DestroyWindow();
    }
    //-----------------------------------------------------
	// extern
    public override void DestroyWindow()
    {
        base.DestroyWindow();

        // イベントリスナー破棄
        eventWindowResponce = null;
    }
    //-----------------------------------------------------
	
	public static MapShipGotWindow Open(int[] ship_ids, Action<WindowResponse.Reply> closed)
	{
		// ship_ids must hold at least one id, because index 0 is read right away.
		MapShipGotWindow window = Create<MapShipGotWindow>(
			"Assets/Resources/Prefabs/Interfaces/Map/questclear_ship_window.prefab", 
			PANEL_TYPE.UI_DIALOG, 
			UIAnchor.Side.Center, 
			null);

		window.m_window.TitleText = Localization.Get("QUEST_GOT_SHIP_DETAIL_TITLE");

		window.m_ship_ids = ship_ids;
		window.m_ship_num = ship_ids.Length;
		window.m_current_ship = 0;
		window.SetupInfo(ship_ids[window.m_current_ship]);

        if (closed != null)
        {
            window.eventWindowResponce = closed;
        }

		window.Open();
		// Disabled after Open, so the window can't be dismissed until OnOpend decides.
		window.m_window.EnableCloseButton = false;

		
		if(window.m_window.m_CloseButtons != null)
		{
			foreach(var btn in window.m_window.m_CloseButtons)
			{
				if(btn != null)
            	{
               		// Close buttons are rewired to step through the ships the same way OK does.
               		btn.onClick = window.OnClickOK;
            	}
			}
		}

		return window;
	}
	public override void Close()
    { 
		// Example with three ids: the first two calls show ids[1] and ids[2]. The third call falls
		// through to finishing.
		m_current_ship ++;

		if(m_current_ship < m_ship_num)
		{
			SetupInfo(m_ship_ids[m_current_ship]);
			return;
		}

		if(QuestUtil.GetLastQuestId() == 205 &&
		  !TutorialManager.IsIngameTutorialDone(TutorialIngameDef.MAP_ResourceShip) )
		{   // 資材入手の艦入手後トリガー
			TutorialManager.RequestTutorial_Ingame(new TutorialIngameDef[] { TutorialIngameDef.MAP_ResourceShip});
			// Returns without closing the window or notifying the listener.
			return;
		}

        if (eventWindowResponce != null)
        {
            // A normal finish is always reported as Deny.
            eventWindowResponce(WindowResponse.Reply.Deny);
        }
        m_window.Close();
    }

	/// <summary>
	/// Skips the remaining ships and the listener. OnClosed still destroys the window.
	/// </summary>
	public void CloseWithoutCallback()
	{
		m_window.Close();
	}

	public void SetupInfo( int ship_id )
	{
		m_ship_name.text = ItemUtil.GetItemName(	4, ship_id);
		m_ship_texture.SetTexture(ShipBase.GetShipTexturePath(ship_id, 1 ));	
	}

	void OnClickOK(GameObject go)
	{
		SeManager.PlaySelect();
		Close();
	}

}

/*
 * Dialog that shows the drawn heroes as icons and marks as new each hero that has a matching HERO
 * unlock entry. Its close button destroys the window through OnClosed and then runs the action
 * passed to Open.
 */
using System;
using UnityEngine;

public class GachaHeroesWindow : WindowContentBase {
	[SerializeField]
	private UIEventListener	windowCloseButton;
	[SerializeField] Transform	m_icon_node;
	System.Action	m_closeAction;
	HeroIcon[]		m_heroIcons;
	SvUserHeroData[] m_heroesData;
	SvUnlockData[] m_new_flags;
	
	public static GachaHeroesWindow CreateAndOpen( SvUserHeroData[] heroes, SvUnlockData[] new_flags, System.Action onAction ){
		var instance	= WindowBase.Create<GachaHeroesWindow>("Assets/Resources/Prefabs/Interfaces/Sim/gacha_heroes_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		instance.SetTitle(Localization.Get("GACHA_RESULT_HEROES_WINDOW_TITLE_TEXT"));
		instance.Open(heroes, new_flags, onAction);
		return instance;
	}
	protected override void Awake()
	{
		base.Awake();
		m_open_default  = true;
		windowCloseButton.onClick = onClickClose;
	}
	
	private void onClickClose(GameObject go)
	{
		// The window is destroyed before the close action runs.
		OnClosed();
		if(null != m_closeAction)m_closeAction();
	}

	public void Open( SvUserHeroData[] heroes, SvUnlockData[] new_flags, System.Action onAction )
	{
		m_heroesData	= heroes;
		m_new_flags		= new_flags;
		m_closeAction	= onAction;
		
		base.Open();
		
		for( int i=0; i<m_heroesData.Length; ++i )
		{
			var icon	= HeroIcon.Create();
			icon.transform.parent	= m_icon_node;
			// Five icons per row: i 0 to 4 sit at (110*i, 0) and i 5 onward at (110*(i-5), -110),
			// so i 7 lands at (220, -110).
			icon.transform.localPosition	= 4 < i? new Vector3(110 * (i - 5), -110, 0): new Vector3(110 * i, 0, 0);
			icon.transform.localScale		= Vector3.one;
			icon.gameObject.SetActive(true);
			icon.SetHero(m_heroesData[i], HeroUtil.IsAwoken(m_heroesData[i].hero_id), 0, 0f, 0f, true);
			icon.SetDepth(3);
			
			var is_pickup_hero	= false;
			if (m_new_flags != null) {
				foreach (var data in m_new_flags) {
					// new_flags may be null; an entry counts only if its category is HERO and its
					// item_id equals this hero's id.
					if (data.item_category == ItemDef.HERO && data.item_id == m_heroesData[i].hero_id) {
						is_pickup_hero = true;
					}
				}
			}
			icon.SetActiveNewIcon(is_pickup_hero);
			icon.SetActiveHeroLevel(false);
		}
	}
	
	public override void DestroyWindow()
	{
		base.DestroyWindow();
	}

	protected override void OnClosed() {
		base.OnClosed();

		DestroyWindow();
	}
}

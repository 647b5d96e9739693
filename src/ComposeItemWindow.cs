/*
 * Shows a dialog describing one training item looked up by category and id. Open creates the
 * window from its prefab, fills title, description, flavor, large icon and rarity stars through
 * SetupInfo, keeps an optional close callback and opens it. Close reports Deny to that callback,
 * and OnClosed destroys the window, which clears it.
 */
using UnityEngine;
using System;

public class ComposeItemWindow : WindowContentBase
{
	[SerializeField] protected UILabel m_description;
	[SerializeField] protected UILabel m_fravor;
	[SerializeField] protected AsyncTexture m_texture;
	[SerializeField] protected GameObject m_rarity_star;
	[SerializeField] protected UIGrid m_rarity_grid;

	public event Action<WindowResponse.Reply> eventWindowResponce;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnOpend()
	{
		base.OnOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();

		// Destroyed on close, so each Open builds a fresh window.
		DestroyWindow();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();
		eventWindowResponce = null;
	}

	public static ComposeItemWindow Open( int item_category, int item_id, System.Action<WindowResponse.Reply> closed = null)
	{
		// ウインドウのオープン
		ComposeItemWindow window = WindowBase.Create<ComposeItemWindow>("Assets/Resources/Prefabs/Interfaces/Compose/compose_item_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		window.SetupInfo( item_category, item_id );

		// The callback is replaced only when one is given.
		if(closed != null)
			window.eventWindowResponce = closed;

		window.Open();

		return window;
	}

    /// <summary>
    /// 閉じる
    /// </summary>
    public override void Close()
    {
		if( eventWindowResponce != null )
		{
	    	eventWindowResponce.Invoke(WindowResponse.Reply.Deny);		
		}
		m_window.Close();
	}
	
	public void SetupInfo( int item_category, int item_id )
	{
		SvItemTrainingData item_traning_data = BaseDataManager.GetItemTraningData(item_category, item_id);
		m_window.TitleText = item_traning_data.name;
		m_description.text = item_traning_data.explanation;
		m_fravor.text = item_traning_data.flavor;
		m_texture.SetTexture("Assets/Download/Textures/Item/LL/" + item_traning_data.icon_ll_name + ".png");
		
		// Stars start from 1, so rarity 4 adds three stars and rarity 1 or lower adds none.
		for( int i = 1; i < item_traning_data.rarity; i++ )
		{
			Transform rarity_star_instance = ((GameObject)SceneManager.Instantiate( m_rarity_star )).transform;
			rarity_star_instance.parent = m_rarity_grid.transform;
			rarity_star_instance.localPosition = Vector3.zero;
			rarity_star_instance.localScale = Vector3.one;
		}
		m_rarity_grid.repositionNow = true;
	}
}

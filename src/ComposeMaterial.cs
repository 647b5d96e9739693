/*
 * Keeps the material slots as two parallel lists: the picked list icons (m_org_icon_list) and
 * their copies in the slots (m_material_list), always added and removed at the same index.
 * AddMaterial builds a HeroIcon or ItemIcon copy. Clicking a copy, RemoveFromOrg and Clear remove
 * entries through Release, which destroys a copy still in its slot and zeroes the hero's selection
 * number. Arrange then reparents the copies to the slots by index and renumbers the heroes from 1.
 */
using System.Collections.Generic;
using UnityEngine;
using Compose;

/// <summary>
/// 合成の素材の枠. リストで選んだアイコン(OrgIconList)と, 枠に置いたアイコンを同じ順に持つ.
/// </summary>
public class ComposeMaterial : MonoBehaviour
{
	// 素材の最大数
	const int MATERIAL_MAX = 5;

	[SerializeField]
	private UILabel		m_title;
	[SerializeField]
	private GameObject	m_cursor;
	[SerializeField]
	private Transform[]	m_slots;		// 素材の枠

	List<ComposeIconBase>	m_org_icon_list = new List<ComposeIconBase>();
	List<IconBase>			m_material_list = new List<IconBase>();
	System.Action			m_callback;

	/// <summary>
	/// 素材に選んだリストのアイコン.
	/// </summary>
	public List<ComposeIconBase> OrgIconList
	{
		get { return m_org_icon_list; }
	}

	/// <summary>
	/// 枠に置いた素材のアイコン (HeroIcon / ItemIcon).
	/// </summary>
	public List<IconBase> GetMaterialList()
	{
		return m_material_list;
	}

	public void SetTitle( ComposeSelectType type )
	{
		m_title.text = type == ComposeSelectType.Evolve ? Localization.Get( "EVOLUTION_MATERIAL" ) : Localization.Get( "COMPOSE_MATERIAL" );
	}

	public void SetMode( ComposeSelectType type, ComposeSelectMode mode, System.Action callback )
	{
		m_callback = callback;
		m_cursor.SetActive( mode == ComposeSelectMode.Material );
	}

	/// <summary>
	/// 枠の数. 進化はベースのレアリティの必要数, それ以外(0)は最大数.
	/// </summary>
	public void SetRarity( int rarity )
	{
		// Example: rarity 0 shows 5 slots, while rarity 3 shows heroRarityList[3].evolve_req_num
		// slots. Slots past m_slots.Length are never shown.
		int num = MATERIAL_MAX;
		if( rarity > 0 )
		{
			num = BaseDataManager.GetBaseData().heroRarityList[ rarity ].evolve_req_num;
		}
		for( int i = 0; i < m_slots.Length; i++ )
		{
			m_slots[ i ].gameObject.SetActive( i < num );
		}
	}

	/// <summary>
	/// リストのアイコンを素材にする.
	/// </summary>
	public void AddMaterial( ComposeIconBase org )
	{
		IconBase icon;
		// Only an exact ComposeHeroIcon takes the hero branch; every other icon is cast to
		// ComposeItemIcon.
		if( org.GetType() == typeof( ComposeHeroIcon ) )
		{
			ComposeHeroIcon hero = ( ComposeHeroIcon )org;
			HeroIcon hero_icon = HeroIcon.Create();
			hero_icon.SetHero( hero.UserData, HeroUtil.IsAwoken( hero.UserData.hero_id ), HeroUtil.GetEventEffectValue_ItemDrop( hero.UserData.hero_id, false ), 0f, 0f, true );
			hero.SelectMode = HeroIcon.Marker.Multi;
			icon = hero_icon;
		}
		else
		{
			ItemIcon item_icon = IconBase.Create<ItemIcon>( IconType.Item );
			item_icon.SetItem( ( ( ComposeItemIcon )org ).SvData );
			icon = item_icon;
		}
		icon.eventClicked = OnClickedMaterial;

		m_org_icon_list.Add( org );
		m_material_list.Add( icon );
		// Arrange puts the new copy in the slot matching its list index and renumbers the heroes.
		Arrange();
	}

	/// <summary>
	/// リストのアイコンを素材から外す.
	/// </summary>
	public void RemoveFromOrg( ComposeIconBase org )
	{
		int index = m_org_icon_list.IndexOf( org );
		if( index >= 0 )
		{
			RemoveAt( index );
		}
	}

	/// <summary>
	/// 素材を全部外す. 枠に残っているアイコンは消す.
	/// </summary>
	public void Clear()
	{
		// Release runs before the lists are cleared because it reads both lists by index.
		for( int i = 0; i < m_material_list.Count; i++ )
		{
			Release( i );
		}
		m_org_icon_list.Clear();
		m_material_list.Clear();
	}

	public void Reset()
	{
		Clear();
		m_cursor.SetActive( false );
	}

	void OnClickedMaterial( IconBase icon )
	{
		// The clicked copy's index is also its entry in the original list. The callback then tells
		// the owner that the selection has changed.
		RemoveAt( m_material_list.IndexOf( icon ) );
		if( m_callback != null )
		{
			m_callback();
		}
	}

	void RemoveAt( int index )
	{
		Release( index );
		m_org_icon_list.RemoveAt( index );
		m_material_list.RemoveAt( index );
		Arrange();
	}

	// 枠のアイコンを消し, リストの選択を外す
	void Release( int index )
	{
		IconBase icon = m_material_list[ index ];
		// 演出に渡したアイコンは演出側で消す
		if( icon != null && icon.transform.parent == m_slots[ index ] )
		{
			Destroy( icon.gameObject );
		}

		ComposeHeroIcon hero = m_org_icon_list[ index ] as ComposeHeroIcon;
		if( hero != null )
		{
			hero.SelectedNum = 0;
		}
	}

	// 選んだ順に枠に置き, リストの番号を振りなおす
	void Arrange()
	{
		for( int i = 0; i < m_material_list.Count; i++ )
		{
			ComposeHeroIcon hero = m_org_icon_list[ i ] as ComposeHeroIcon;
			if( hero != null )
			{
				// Numbering starts at 1: the first material shows 1, the third shows 3.
				hero.SelectedNum = i + 1;
			}

			Transform t = m_material_list[ i ].transform;
			t.parent = m_slots[ i ];
			t.localPosition = Vector3.zero;
			t.localScale = Vector3.one;
		}
	}
}

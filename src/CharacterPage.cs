/*
 * Shows the character collection page. Awake turns the base hero data into a list of public,
 * non-mob heroes, marks each as owned or not from the user's unlock data, counts the owned ones
 * and hands the list to a dynamic grid that binds HeroIcon cells as they scroll in. Clicking an
 * icon runs SetRightDetail. For an owned hero it lists that hero's dramas; for any other hero it
 * fills AvailablePlaceCell with the wanted poster and how to get it. The Hero entries hold the
 * selection flag and bound icon that the grid, the click handler and SetRightDetail share.
 */
using UnityEngine;


/// <summary> キャラクターページ
/// </summary>
public class CharacterPage : DramaCollectionPageBase
{
	public	UILabel		totalCount;
	public	UILabel		dramaListTitle;
	public	DramaList	dramaList;
	public	UIScrollView scroll_view;
	public	UIDynamicContent dynamic_grid;
	public	AvailablePlaceCell available_place;
	public	UILabel	hero_caption;

	/// <summary>
	/// Shows a hero the user does not own: the hero's wanted poster, a copy of its icon, and a
	/// button that jumps to the quest giving the poster.
	/// </summary>
	[System.Serializable]
	public class AvailablePlaceCell
	{
		public DramaItemBoxCell cell;
		SvItemData wanted_poster = null;
		SvQuestData target_quest;
		UnityEngine.GameObject duplicated_icon = null;
		/// <summary>
		/// Caches the hero last shown, with zero meaning none; Deactivate resets it so the next
		/// Activate rebuilds even for the same hero.
		/// </summary>
		int hero_id = 0;
		public void Activate( HeroIcon icon )
		{
			// Activating again for the hero already shown leaves the cell as it is.
			if( icon.SvData.id == hero_id )
			{
				return;
			}
			hero_id = icon.SvData.id;

			cell.gameObject.SetActive( true );
			if( duplicated_icon != null )
			{
				UnityEngine.Object.Destroy( duplicated_icon );
				duplicated_icon = null;
			}
			// Legend heroes read the legend poster item and all others the normal one, both keyed
			// by hero id.
			if( HeroUtil.IsLegendByHeroId( hero_id ) )
			{
				// 伝説
				wanted_poster = UserDataManager.GetItemData( ItemDef.HERO_WANTED_POSTER_LEGEND, icon.SvData.id );
			} else {
				// 通常
				wanted_poster = UserDataManager.GetItemData( ItemDef.HERO_WANTED_POSTER, icon.SvData.id );
			}
			// If the user holds none, a placeholder stands in with count 0 and max set to the
			// hero's wanted_poster value, always in the normal poster category.
			if( wanted_poster == null ){
				wanted_poster = new SvItemData();
				wanted_poster.category = ItemDef.HERO_WANTED_POSTER;
				wanted_poster.id = icon.SvData.id;
				wanted_poster.num = 0;
				wanted_poster.max = icon.SvData.wanted_poster;
			}
			// The clicked icon is cloned rather than moved, so the grid keeps its own; hover and
			// pressed scales are pinned at 0.98 so the clone never resizes.
			duplicated_icon = UnityEngine.Object.Instantiate( icon.gameObject );
			var duplicate = duplicated_icon.GetComponent<HeroIcon>( );
			// たくさんあると勘違いするのでColliderはつけておかない
			duplicate.SetActiveCollider( false );
			duplicate.SetButtonStyle( false );
			duplicate.SetDepth( 5 );
			var scale = Vector3.one * 0.98f;
			duplicate.GetButtonScale( ).hover = scale;
			duplicate.GetButtonScale( ).pressed = scale;
			cell.SetItem( wanted_poster );
			cell.SetName( Localization.Get( "DRAMA_COLLE_CHARA_SOMEONE_POSTER" ) );
			duplicate.transform.parent = cell.m_icon_node;
			duplicate.transform.localPosition = Vector3.zero;
			duplicate.transform.localScale = scale;

			if (wanted_poster != null && ItemUtil.CanUse(wanted_poster))
			{
				cell.m_num.effectColor = Color.red;
			}
			else
			{
				cell.m_num.effectColor = Color.black;
			}
			// WARNING: 取得クエを一つの想定で作成しております
			string desc;
			// GetMethodString returns the source quest, if any, and writes the button text into
			// desc; the button starts disabled.
			var quest = ItemUtil.GetMethodString( wanted_poster, out desc );
			cell.SetButtonText( Localization.Get( "ITEM_BOX_BUTTON_GET_METHOD" ) + "\n" + desc );
			cell.DisableButton( );
			if( quest != null )
			{
				bool opend = UserDataManager.Areas.ContainsKey( quest.area_id );
				var area = System.Array.Find( BaseDataManager.GetBaseData().mapList, (SvMapData i) => { 
					return i.area_id == quest.area_id;
				} );
				var personal_data = BaseDataManager.GetHeroPersonalData( icon.SvData.personal_id ).m_personal_data;
				// A story character whose poster passes CanUse gets grey text and no button;
				// otherwise the button works only if the quest's area is in Areas and mapList has
				// a map with that area id.
				var story_chara = ItemUtil.CanUse( wanted_poster ) && personal_data.is_story_chara == 1;
				cell.m_button_text.color = Color.white;
				if( story_chara ){
					cell.m_button_text.color = Color.gray;
				}else if( opend && area != null )
				{
					target_quest = quest;
					cell.SetButtonDelegate( OnClicked_Button );
					cell.EnableButton( );
				}
			}
			else
			{
				// With no quest, poster_get_method1 applies before poster_get_method_change_time
				// and method2 after it. A change time of 0 makes change_date now, so method2
				// applies. If that method is 0, the cell is hidden and the count is never set.
				var hero = BaseDataManager.GetBaseData( ).heroList[hero_id];
				System.DateTime change_date = TimeUtil.Now;
				if( hero.poster_get_method_change_time != 0 )
				{
					change_date = TimeUtil.GetDateTime( hero.poster_get_method_change_time, true );
				}

				if (TimeUtil.Now < change_date)
				{
					if (hero.poster_get_method1 == 0)
					{
						cell.gameObject.SetActive(false);
						return;
					}
				}
				else
				{
					if (hero.poster_get_method2 == 0)
					{
						cell.gameObject.SetActive(false);
						return;
					}
				}
			}
			// Shows held against needed, e.g. num 3 with wanted_poster 10.
			cell.SetNumFractional( wanted_poster.num, icon.SvData.wanted_poster );
		}
		public void Deactivate()
		{
			hero_id = 0;
			if( duplicated_icon != null )
			{
				UnityEngine.Object.Destroy( duplicated_icon );
			}
			if( cell.gameObject.activeInHierarchy )
			{
				cell.gameObject.SetActive( false );
			}
		}
		void OnClicked_Button( UnityEngine.GameObject go )
		{
			ItemBoxTabWantedPoster.EvalJumpQuest( wanted_poster, target_quest );
			SeManager.PlaySelect();
		}
	}

	/// <summary>
	/// Per-hero grid entry; icon is the HeroIcon that ScrollInEvent last bound to this entry's
	/// index.
	/// </summary>
	private class Hero
	{
        public int  hero_id;
        public bool possess;
        public bool selecting;
		public HeroIcon icon;
	}

	private System.Collections.Generic.List<Hero> m_heros;

	void Awake()
	{
		available_place.Deactivate( );

		var unlock_list = UserDataManager.GetUnlockDatas( ItemDef.HERO );
		int posessssss = 0;

		m_heros = new System.Collections.Generic.List<Hero>( BaseDataManager.GetBaseData().heroList.Count );
		var personal_list = BaseDataManager.GetBaseData().heroPersonalList;

		foreach (var personal_data in personal_list)
		{
			// nullのパーソナルは除外
			if (personal_data.Value.nickname == string.Empty)
			{
				continue;
			}
			var hero_personal_all = BaseDataManager.GetHeroPersonalData(personal_data.Key);

			foreach (var data in hero_personal_all.m_heroes)
			{
				// 獣キャラを除外
				if (data.is_mob == 1)
				{
					continue;
				}
				// 非公開キャラを除外
				if (data.is_public != 1)
				{
					continue;
				}
				var mine = new Hero();
				mine.hero_id = data.id;
				// Owned means the hero id is a key in the user's hero unlock data; only owned
				// heroes add to the total label.
				if (unlock_list.ContainsKey(data.id))
				{
					mine.possess = true;
					posessssss++;
				}
				else
				{
					mine.possess = false;
				}
				m_heros.Add(mine);
			}
		}
		totalCount.text = string.Format (Localization.Get ("DRAMA_COLLE_CHARA_NUM"), posessssss);
		hero_caption.text = string.Empty;
		dynamic_grid.Initialize( m_heros.Count, ScrollInEvent, ScrollOutEvent, 0, ScrollInEvent );
		// Flagging the first entry lets ScrollInEvent draw its marker and Start show its details;
		// SetRightDetail does nothing if no icon is bound yet.
		m_heros[ 0 ].selecting = true;
	}
	void Start( )
	{
		SetRightDetail( m_heros[ 0 ], m_heros[ 0 ].icon );
	}

	void ScrollInEvent( int index, UnityEngine.Transform parent )
	{
		// Empty slots bind nothing; the HeroIcon is read from the slot transform itself.
		if( parent.childCount > 0 )
		{
			var hero_icon = parent.GetComponent<HeroIcon>( );
			var hero = m_heros[ index ];
			hero.icon = hero_icon;
			int hero_id = hero.hero_id;
			if( hero_icon != null )
			{
				hero_icon.transform.localScale = Vector3.one * 0.98f;
				// Switching off and on reruns the reused icon's OnDisable and OnEnable handlers.
				hero_icon.gameObject.SetActive(false);
				hero_icon.gameObject.SetActive(true);
				hero_icon.LevelVisible = false;
				hero_icon.SetHero(hero_id, 1, HeroUtil.IsAwoken(hero_id)
					, HeroUtil.GetEventEffectValue_ItemDrop(hero_id, false), HeroUtil.GetEventEffectValue_Exp(hero_id, false));
				hero_icon.Data = hero;
				hero_icon.eventClicked = OnClicked_Icon;
				// The marker follows the entry's flag because the grid reuses icons across
				// entries.
				if( hero.selecting )
				{
					hero_icon.SelectMode = HeroIcon.Marker.Single;
					hero_icon.SelectedNum = 1;
				}else{
					hero_icon.SelectedNum = 0;
				}
				if( hero.possess )
				{
					hero_icon.GetButton( ).enabled = true;
					hero_icon.SilhouetteMode = false;
					hero_icon.FrameVisible = true;
				}else
				{
					// A hero not owned is drawn as a silhouette with no frame, and its button
					// component is disabled.
					hero_icon.GetButton( ).enabled = false;
					hero_icon.SilhouetteMode = true;
					hero_icon.FrameVisible = false;
				}
			}
		}
	}
	void ScrollOutEvent( int index, UnityEngine.Transform parent )
	{
	}

	private void OnClicked_Icon(IconBase icon_base)
	{
		SeManager.PlaySelect();

		HeroIcon hero_icon = (HeroIcon)icon_base;
		Hero hero = (Hero)hero_icon.Data;

		// The marker is set even when SetRightDetail returns early for the hero already shown.
		hero_icon.SelectMode = HeroIcon.Marker.Single;
		hero_icon.SelectedNum = 1;
		SetRightDetail( hero, hero_icon );
	}

	private Hero crnt_selecting = null;
	private void SetRightDetail( Hero dat, HeroIcon icon )
	{
		// This reads as (same hero as shown) or (no icon), so both cases change nothing.
		if( crnt_selecting != null && crnt_selecting.hero_id == dat.hero_id || icon == null )
		{
			return;
		}
		// The previous entry loses its marker and flag before the new one takes them.
		if( crnt_selecting != null )
		{
			crnt_selecting.icon.SelectedNum = 0;
			crnt_selecting.selecting = false;
		}
		crnt_selecting = dat;
		dat.selecting = true;
		if( dat.possess )
		{
			var chara_name = Localization.Get("DRAMA_COLLE_CHARA_WHOM_STORY");
			dramaListTitle.text = string.Format( chara_name, HeroUtil.GetName( dat.hero_id ));

			ListDrama( dat.hero_id );
			available_place.Deactivate();
			hero_caption.text = HeroUtil.GetCaption( dat.hero_id );
		}
		else
		{
			dramaListTitle.text = Localization.Get( "DRAMA_COLLE_CHARA_SOMEONE_STORY" );
			dramaList.scroll.gameObject.SetActive( false );
			available_place.Activate( icon );
			hero_caption.text = string.Empty;
		}
	}

	void ListDrama( int hero_id )
	{
		dramaList.scroll.gameObject.SetActive( true );
		dramaList.scroll.ResetPosition( );
		int personal_id = BaseDataManager.GetBaseData( ).heroList[hero_id].personal_id;
		dramaList.Clear( );
		dramaList.CreateList(hero_id, personal_id);
		// The replacement character stays set until OnDeactivatePage sets it back to 0.
		DramaDataManager.Instance.SetReplaceChara( hero_id );
	}

	public override void OnActivatePage( )
	{
		// The scroll and grid resets run a frame later in WaitOneFrame.
		StartCoroutine( WaitOneFrame( ) );
		//--注::scrollview内のcellサイズは、scrollviewの描画状態にアクティベート時は依存するため.
		DramaPlayer.s_force_main_chara_unawaken = true;
	}
	System.Collections.IEnumerator WaitOneFrame()
	{
		yield return null;
		dramaList.ResetPosition( );
		scroll_view.ResetPosition();
		dynamic_grid.RefreshItem( );
	}

	public override void OnDeactivatePage( )
	{
		DramaDataManager.Instance.SetReplaceChara( 0 );
		DramaPlayer.s_force_main_chara_unawaken = false;
	}

	void OnDisable( )
	{
		// Clears the flag even when the object is disabled without OnDeactivatePage.
		DramaPlayer.s_force_main_chara_unawaken = false;
	}
}

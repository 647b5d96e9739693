/*
 * Builds the crew and item half of a battle result screen once, from Start, out of
 * GameWork.s_btl_result_data. SetList keeps only rewards whose item table entry has result type
 * ITEM, then labels, crew icons, the skill campaign message, item icons and campaign banners are
 * filled in that order. SetItemList sets is_campaign_applied_jobchange, which SetCampaign reads,
 * so the item pass must run first. Last, the owner's m_old_items are compared with current user
 * data, and one confirm dialog opens when an item has just reached its maximum; CloseDlialog
 * closes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIResultItem : MonoBehaviour 
{
	/// <summary>
	/// With fewer crews than this, the crew scroll view is disabled; for example, 5 crews disable
	/// it and 6 leave it enabled.
	/// </summary>
	private const int SCROLL_LIST_COUNT_CREW = 6;
	/// <summary>
	/// With fewer item rewards than this, the item scroll view is disabled.
	/// </summary>
	private const int SCROLL_LIST_COUNT_ITEM = 13;

	/// <summary>
	/// Supplies m_old_items, which both IsOpenCorrectDialog and OpenCorrectDialog read.
	/// </summary>
	public UIResult m_owner = null;

	public GameObject m_get_crew_grid = null;
	/// <summary>
	/// Replaced by SetCrewList with a new array sized to the crew count when the result has crews.
	/// </summary>
	public UIResultGetCrew[] m_get_crew_obj_list = null;
	public UILabel m_get_crew_label = null;
	public UILabel m_crew_count_label = null;
	public UILabel m_no_crew_label = null;
	/// <summary>
	/// Deactivated by SetCrewList when the result holds no crews.
	/// </summary>
	public GameObject[] m_get_crew_no_disable = null;

	public GameObject m_get_item_grid = null;
	public UILabel m_get_item_label = null;
	public UIResultGetItem[] m_get_item_obj_list = null;
	public GameObject[] m_get_item_no_disable = null;
	public UILabel m_no_item_label = null;

	public GameObject m_campaign_crew_obj = null;
	public UILabel m_campaign_crew_label = null;

	/// <summary>
	/// m_campaign_item_obj.Length sets how many drop campaign slots exist, and the label,
	/// background and title arrays are indexed by the same slot number.
	/// </summary>
	public GameObject[] m_campaign_item_obj = null;
	public GameObject[] m_campaign_item_obj_top = null;
	public UILabel[] m_campaign_item_label = null;
	public UILabel[] m_campaign_item_label_top = null;
	public UISprite[] m_campaign_item_bg = null;
	public UISprite[] m_campaign_item_bg_top = null;
	public UILabel[] m_campaign_item_title = null;
	public UILabel[] m_campaign_item_title_top = null;

	public UIScrollView m_scroll_view_crew = null;
	public UIScrollView m_scroll_view_item = null;

	/// <summary>
	/// Built by SetList; it is an empty list rather than null when the result has no rewards.
	/// </summary>
	private List<SvQuestRewardData> m_get_reward_list = null;
	/// <summary>
	/// Set when the correct dialog opens and cleared by its reply callback, so only one such dialog
	/// is open at a time.
	/// </summary>
	private DialogBase m_currentOpenDialog = null;
	private SvCampaignData[] m_campaign_data_item;
	private SvCampaignData[] m_campaign_data_item_top;

	//スキルによるキャンペーン関係
	public GameObject m_campaign_skill_obj =null;
	public UILabel m_campaign_skill_label =null;
	public int m_campaign_skill_personal_id =0;

	//転職素材キャンペーン
	bool is_campaign_applied_jobchange = false;

	//キャンペーン表示名称
	string CAMPAIGN_NORMAL_SPR = "campaign_bg_04";
	/// <summary>
	/// Chosen over CAMPAIGN_NORMAL_SPR for a campaign whose is_guild_cmd is ON.
	/// </summary>
	string CAMPAIGN_COMMAND_SPR = "guild_campaign_bg_04";

	// =============================================================

	//-----------------------------------------------------.
	// 初期化.
	//-----------------------------------------------------.
	void Start () 
	{
		// Reset here because SetItemList only ever sets it to true.
		is_campaign_applied_jobchange = false;
		Create();
	}

	//-----------------------------------------------------.
	// 破棄.
	//-----------------------------------------------------.
	void OnDestory()
	{

	}

	//-----------------------------------------------------.
	// 更新.
	//-----------------------------------------------------.
	void Update () 
	{

	}

	//-----------------------------------------------------.
	// 作成.
	//-----------------------------------------------------.
	private void Create()
	{
		// SetList must run before SetLabel and SetItemList, which read m_get_reward_list, and
		// SetItemList before SetCampaign, which reads the job change flag.
		SetList();
		SetLabel();
		SetCrewList();
		SetSkillCampaign();
		SetItemList();
		SetCampaign();

		if(IsOpenCorrectDialog())
		{
			OpenCorrectDialog();
		}
	}

	/// <summary>
	/// Filters the battle rewards into m_get_reward_list and passes every reward, filtered or not,
	/// to the wanted poster evaluation.
	/// </summary>
	private void SetList()
	{
		// 獲得報酬を取得
		SvQuestRewardData[] reward_array = GameWork.s_btl_result_data.result_data.rewards;

		m_get_reward_list = new List<SvQuestRewardData>();

		if( null == reward_array )
		{
			// With no rewards, the wanted poster evaluation below is skipped as well.
			return;
		}

		for( int ii = 0; ii < reward_array.Length; ii++ )
		{
			// The item table is looked up by the reward's category, and rewards of any other
			// result type are left out of the item list.
			ClItemData item_data = DataTableManager.GetData<ClItemData>( reward_array[ ii ].reward_data.category );
			if( RESULT_ITEM_TYPE.ITEM == item_data.result_item_type )
			{
				m_get_reward_list.Add( reward_array[ ii ] );
			}
		}

		List<SvItemData> svItemList = new List<SvItemData>();
		// Every reward is passed on here, including those the filter above dropped.
		foreach( var list in reward_array )
		{
			svItemList.Add( list.reward_data );
		}
		ItemUtil.EvalOpenLegendWantedPosterFull( svItemList );
	}

	private void SetLabel()
	{
		// crews is read without a null check, so the result must carry an array, even an empty
		// one.
		if( GameWork.s_btl_result_data.result_data.crews.Length > 0 )
		{
			m_get_crew_label.text = Localization.Get( "RESULT_GET_CREW" );
			m_no_crew_label.gameObject.SetActive( false );
		}
		else
		{
			m_get_crew_label.text = string.Empty;
			m_no_crew_label.gameObject.SetActive( true );
		}

		if( m_get_reward_list.Count > 0 )
		{
			m_get_item_label.text = Localization.Get( "RESULT_GET_ITEM" );
			m_no_item_label.gameObject.SetActive( false );
		}
		else
		{
			m_get_item_label.text = string.Empty;
			m_no_item_label.gameObject.SetActive( true );
		}

		// 乗組員の残数を表示
		int unset_crew = CrewUtil.GetUnsetCrewCount();
		// Example: with crew_max 100 and 97 unset crews, 3 remain, SetCrewRemain returns true and
		// the label ends in "97/100" in the low resource color.
		int max_crew = UserDataManager.Param.crew_max;
		bool res = SetCrewRemain( max_crew - unset_crew );

		// 乗組員数を表示
		string crew_label = Localization.Get( "RESULT_CREW_COUNT" ) + unset_crew + "/" + max_crew;
		if( res == true )	// 残数が一定以下の世泣く文字の色を変更
		{
			ColorCode.ApplyColor_String( ref crew_label, ColorType.LessResource );
		}

		m_crew_count_label.text = crew_label;
	}

	/// <summary>
	/// 残りの配置可能な乗組員数をチェックし、メッセージの設定を行います。
	/// @param ( in )	d_crew_count	乗組員の残数
	/// @retval ( true )	残りの配置数が4以下（文字の色を変更する必要がある）
	/// @retval ( false )	それ以外
	/// </summary>
	private bool SetCrewRemain( int d_crew_count )
	{
		// For 5 or more remaining, no message key is chosen, word stays empty when it is passed to
		// Add, and false is returned.
		string word = string.Empty;
		bool ret = false;

		// Zero or a negative count means the crew limit is reached or exceeded.
		if( 0 >= d_crew_count )
		{
			word = Localization.Get( "RESULT_CREW_GET_OVER" );
			ret = true;
		}
		else if( 5 > d_crew_count )
		{
			word = Localization.Get( "RESULT_CREW_GET_REMAIN" );
			// Example: 3 remaining replaces "{0}" with "3"; counts 1 to 4 take this branch.
			word = word.Replace( "{0}", d_crew_count.ToString() );
			ret = true;
		}

		SingletonBase<UIInstantMessage>.Instance.Add( word );

		return ret;
	}

	private void SetCrewList()
	{
		int crew_count = GameWork.s_btl_result_data.result_data.crews.Length;

		if( crew_count <= 0 )
		{
			for( int ii = 0; ii < m_get_crew_no_disable.Length; ii++ )
			{
				if( null != m_get_crew_no_disable[ ii ] )
				{
					m_get_crew_no_disable[ ii ].SetActive( false );
				}
			}
		}
		else
		{
			// Each crew gets a freshly created CrewIcon with a UIResultGetCrew component that
			// keeps the icon and the crew data.
			m_get_crew_obj_list = new UIResultGetCrew[ crew_count ];

			for( int ii = 0; ii < crew_count; ii++ )
			{
				CrewIcon item = CrewIcon.Create();
				m_get_crew_obj_list[ ii ] = item.gameObject.AddComponent<UIResultGetCrew>();
				m_get_crew_obj_list[ ii ].m_crew_icon = item;
				m_get_crew_obj_list[ ii ].SetCrewData( GameWork.s_btl_result_data.result_data.crews[ ii ] );
				// Parented under the grid with scale and position reset, so the grid's layout
				// decides where each icon sits.
				m_get_crew_obj_list[ ii ].transform.parent = m_get_crew_grid.transform;
				m_get_crew_obj_list[ ii ].transform.localScale = Vector3.one;
				m_get_crew_obj_list[ ii ].transform.localPosition = Vector3.zero;
				item.Extend_TouchInfoFrame();
			}

			if( crew_count < SCROLL_LIST_COUNT_CREW )
			{
				m_scroll_view_crew.enabled = false;
			}
		}
	}

	private void SetItemList()
	{
		if( m_get_reward_list.Count <= 0 )
		{
			for( int ii = 0; ii < m_get_item_no_disable.Length; ii++ )
			{
				if( null != m_get_item_no_disable[ ii ] )
				{
					m_get_item_no_disable[ ii ].SetActive( false );
				}
			}
		}
		else
		{
			// Only the filtered ITEM rewards from SetList are shown here.
			SvQuestRewardData[] reward_array = m_get_reward_list.ToArray();
			int item_count = reward_array.Length;
			m_get_item_obj_list = new UIResultGetItem[ item_count ];

			for( int ii = 0; ii < item_count; ii++ )
			{
				ItemIconResult item = IconBase.Create<ItemIconResult>( IconType.ItemRtsResult );
				m_get_item_obj_list[ ii ] = item.gameObject.AddComponent<UIResultGetItem>();
				// Gives each item component a back reference to this screen.
				m_get_item_obj_list[ ii ].m_owner = this;
				m_get_item_obj_list[ ii ].m_item_icon = item;
				m_get_item_obj_list[ ii ].gameObject.transform.parent = m_get_item_grid.transform;
				m_get_item_obj_list[ ii ].gameObject.transform.localScale = Vector3.one;
				m_get_item_obj_list[ ii ].gameObject.transform.localPosition = Vector3.zero;
				m_get_item_obj_list[ ii ].SetItemData( reward_array[ ii ], reward_array[ ii ].reward_data.param );
				// The switch reads the reward stored on the component, while the flag test below
				// reads the same reward from reward_array.
				switch( m_get_item_obj_list[ ii ].m_sv_reward_data.reward_data.category )
				{
					case ItemDef.JOB_CHANGE_MATERIAL:
						// 対象のアイテムがあって、データが入ってたら対象になる
						if( false == string.IsNullOrEmpty( reward_array[ ii ].reward_data.param ) )
						{
							// One job change material reward with a non-empty param is enough to
							// set the flag for the rest of this screen.
							is_campaign_applied_jobchange = true;
						}
						break;
					default:
						break;
				}
				
				item.Extend_TouchInfoFrame();
			}

			if( item_count < SCROLL_LIST_COUNT_ITEM )
			{
				m_scroll_view_item.enabled = false;
			}
		}

	}

	/// <summary>
	/// Does nothing while a dialog is already open; the reply callback clears the reference so a
	/// later call can open another.
	/// </summary>
	private void OpenCorrectDialog()
	{
		if( m_currentOpenDialog == null )
		{
			System.Action<WindowResponse.Reply> OnReplyCallback = delegate( WindowResponse.Reply rep )
			{
				m_currentOpenDialog = null;
			};

			m_currentOpenDialog = DialogMessage.Open( DIALOG_KIND.RESULT_CORRECT, null, OnReplyCallback );
			// Only the item stored under key 0 fills the "{0}" name; without that key the dialog
			// keeps its default text.
			if( m_owner.m_old_items.ContainsKey( 0 ) )
			{
				SvItemData item_data = m_owner.m_old_items[ 0 ];
				string item_name = ItemUtil.GetItemName( item_data.category, item_data.id );
				string message = m_currentOpenDialog.m_text.text.Replace( "{0}", item_name );
				m_currentOpenDialog.SetTexts( 
					DialogBase.Type.Confirm, 
					message, 
					Localization.Get( "DIALOG_TITLE_RESULT_CORRECT" ), 
					Localization.Get( "DIALOG_BUTTON_OK" ), 
					string.Empty,
					NGUIText.Alignment.Left );
			}
		}
	}

	public void CloseDlialog()
	{
		if( null != m_currentOpenDialog )
		{
			m_currentOpenDialog.Close();
		}
	}

	/// <summary>
	/// Returns true if any tracked item's count changed and moved from below its max to at or above
	/// it.
	/// </summary>
	private bool IsOpenCorrectDialog()
	{
		// Only integer keys 0 through Count-1 are looked at, so with keys 0 and 2 (Count 2) only
		// key 0 is checked.
		for( int ii = 0; ii < m_owner.m_old_items.Count; ii++ )
		{
			if( m_owner.m_old_items.ContainsKey( ii ) )
			{
				SvItemData old_item_data = m_owner.m_old_items[ ii ];
				SvItemData new_item_data = UserDataManager.GetItemData( old_item_data.category, old_item_data.id );
				if( new_item_data != null )
				{
					int max_num = ItemUtil.GetItemMax( new_item_data.category, new_item_data.id );
					// Example: old 98, new 99, max 99 gives true; old 99, new 99 gives false, and
					// so does old 97, new 98.
					if( old_item_data.num != new_item_data.num && old_item_data.num < max_num && new_item_data.num >= max_num )
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// キャンペーンの表示
	/// </summary>
	private void SetCampaign()
	{
		//ドロップアイテムキャンペーン情報の表示--------------------------.
		int campaign_count = 0;

		//ドロップアイテムキャンペーン情報の取得.
		m_campaign_data_item = new SvCampaignData[ m_campaign_item_obj.Length ];

		// Each check writes its out value into the current free slot, and the count moves on only
		// when that campaign counts, so a failed check's slot is overwritten by the next check.
		if( CampaignUtil.IsBattleCampaign( out m_campaign_data_item[campaign_count], CampaignTypeDef.QUEST_ITEM_DROP_RATE ) )
		{
			campaign_count++;
		}

		// A drawing drop campaign counts only if the last base quest can reward one of the three
		// drawing categories.
		if( CampaignUtil.IsBattleCampaign( out m_campaign_data_item[campaign_count], CampaignTypeDef.QUEST_SHIP_DRAWING_DROP_RATE ) )
		{
			SvQuestData quest_data = QuestUtil.GetLastBaseQuest();
			if( IsQuestRewardItem( quest_data, ItemDef.SHIP_DESIGN_DRAWING ) || IsQuestRewardItem( quest_data, ItemDef.SHIP_ADVANCED_DESIGN_DRAWING ) || IsQuestRewardItem( quest_data, ItemDef.SHIP_SUPER_DESIGN_DRAWING ) )
			{
				campaign_count++;
			}
		}
		if( CampaignUtil.IsBattleCampaign( out m_campaign_data_item[campaign_count], CampaignTypeDef.QUEST_HERO_WANTED_POSTER_DROP_RATE ) )
		{
			SvQuestData quest_data = QuestUtil.GetLastBaseQuest();
			if( IsQuestRewardItem( quest_data, ItemDef.HERO_WANTED_POSTER_LEGEND ) || IsQuestRewardItem( quest_data, ItemDef.HERO_WANTED_POSTER ) )
			{
				campaign_count++;
			}
		}
		// Needs both the quest's reward list and an actual job change reward with param data, the
		// latter recorded by SetItemList.
		if( CampaignUtil.IsBattleCampaign( out m_campaign_data_item[campaign_count], CampaignTypeDef.JOB_CHANGE_MATERIAL_DROP_RATE ) )
		{
			SvQuestData quest_data = QuestUtil.GetLastBaseQuest();
			// クエスト報酬が転職素材で
			if( IsQuestRewardItem( quest_data, ItemDef.JOB_CHANGE_MATERIAL ) )
			{
				// クエストの報酬で転職素材が「実際の付与用データ」に入ってるデータは表示対象にする
				if( true == is_campaign_applied_jobchange )	// 報酬でセットしてある値
				{
					campaign_count++;
				}
			}
		}
		// 伝説の海図
		if( campaign_count < m_campaign_item_obj.Length )
		{
			if( CampaignUtil.IsBattleCampaign( out m_campaign_data_item[campaign_count], CampaignTypeDef.QUEST_SHIP_DRAWIING_DROP_INEVITABLY ) )
			{
				campaign_count++;
			}
		}

		// Only the first campaign_count slots are activated and filled; the others are not touched
		// here.
		for( int i = 0; i < campaign_count; i++ )
		{
			m_campaign_item_obj[i].SetActive( true );

			string dst_str = m_campaign_data_item[i].text;
			int param1 = m_campaign_data_item[i].param1;
			// Example: text "Drops x{0}" with param1 2 becomes "Drops x2".
			dst_str = dst_str.Replace( "{0}", param1.ToString() );
			m_campaign_item_label[i].text = dst_str;

			if (m_campaign_data_item[i].is_guild_cmd == IS_GUILD_CMD_CAMPAIGN.ON)
			{
				m_campaign_item_bg[i].spriteName = CAMPAIGN_COMMAND_SPR;
				m_campaign_item_title[i].text = Localization.Get("COMMON_COMMAND_LABEL");
			}else{
				m_campaign_item_bg[i].spriteName = CAMPAIGN_NORMAL_SPR;
				m_campaign_item_title[i].text = Localization.Get("COMMON_CAMPAIN_LABEL");
			}
		}

		//クルードロップキャンペーン情報の表示------------------------------.
		int campaign_count_top = 0;

		//クルードロップキャンペーン情報の取得
		m_campaign_data_item_top = new SvCampaignData[ m_campaign_item_obj_top.Length ];
		// Crew drop campaigns use the separate top slot arrays in the same fill and count pattern.
		if( CampaignUtil.IsBattleCampaign( out m_campaign_data_item_top[campaign_count_top], CampaignTypeDef.QUEST_HIGH_RARITY_CREW_DROP_RATE ) )
		{
			campaign_count_top++;
		}
		if( CampaignUtil.IsBattleCampaign( out m_campaign_data_item_top[campaign_count_top], CampaignTypeDef.QUEST_CREW_DROP_RATE ) )
		{
			campaign_count_top++;
		}
		for( int i = 0; i < campaign_count_top; i++ )
		{
			m_campaign_item_obj_top[i].SetActive( true );

			string dst_str = m_campaign_data_item_top[i].text;
			int param1 = m_campaign_data_item_top[i].param1;
			dst_str = dst_str.Replace( "{0}", param1.ToString() );
			m_campaign_item_label_top[i].text = dst_str;

			if (m_campaign_data_item_top[i].is_guild_cmd == IS_GUILD_CMD_CAMPAIGN.ON)
			{
				m_campaign_item_bg_top[i].spriteName = CAMPAIGN_COMMAND_SPR;
				m_campaign_item_title_top[i].text = Localization.Get("COMMON_COMMAND_LABEL");
			}else{
				m_campaign_item_bg_top[i].spriteName = CAMPAIGN_NORMAL_SPR;
				m_campaign_item_title_top[i].text = Localization.Get("COMMON_CAMPAIN_LABEL");
			}
		}
	}

	/// <summary>
	/// スキルによるキャンペーンの内容表示
	/// </summary>
	private void SetSkillCampaign()
	{
		//キャンペーンのメッセージを表示する。
		string campaignMessage = GameWork.s_btl_result_data.result_data.event_effect_msg; 

		// With an empty or null message, the skill campaign object is left as it is.
		if( !string.IsNullOrEmpty(campaignMessage) )
		{
			m_campaign_skill_obj.SetActive( true );

			//キャンペーンメッセージ
			m_campaign_skill_label.text = campaignMessage;
		}
	}

	/// <summary>
	/// クエストの報酬に指定のアイテムがあるかどうかを返す
	/// </summary>
	/// <param name="quest_data">対象のクエストデータ</param>
	/// <param name="category">確認したいカテゴリ</param>
	/// <returns></returns>
	private bool IsQuestRewardItem( SvQuestData quest_data, int category )
	{
		if( quest_data == null )
		{
			return false;
		}
		// A null pack list returns false at once, so the fixed rewards are not searched in that
		// case.
		if( quest_data.reward_pack_list == null )
		{
			return false;
		}
		foreach( int pack_id in quest_data.reward_pack_list )
		{
			// An id of 0 marks an empty entry and is skipped.
			if( pack_id == 0 )
			{
				continue;
			}
			SvItemData[] items = BaseDataManager.GetQuestRewardPackList( pack_id );
			foreach( SvItemData item in items )
			{
				if( item.category == category )
				{
					return true;
				}
			}
		}

		// Reached only when no random reward pack matched.
		if( quest_data.reward_fixed_list == null )
		{
			return false;
		}
		foreach( int fixed_id in quest_data.reward_fixed_list )
		{
			if( fixed_id == 0 )
			{
				continue;
			}
			SvFixedItemData[] items = BaseDataManager.GetQuestFixedRewardPackList( fixed_id );
			foreach( SvFixedItemData item in items )
			{
				if( item.reward.category == category )
				{
					return true;
				}
			}
		}
		return false;
	}
}

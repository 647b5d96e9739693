/*
 * Shows the player's travel event points, rank and next reward, plus one rotation banner. The
 * first SetUp sets the banner and then asks the server for the user's travel event data. On
 * success it calls the second SetUp to fill the labels and the shared ranking record; a failure
 * changes nothing. RefreshRanking redraws the rank from that shared record.
 */
using UnityEngine;
using System.Collections.Generic;

public class TravelEventInfo : MonoBehaviour
{
	[SerializeField] protected UILabel m_my_point_label = null;
	[SerializeField] protected UILabel m_my_rank_label = null;
	[SerializeField] protected UILabel m_next_reward_point_label = null;
	[SerializeField] protected GameObject m_next_reward_info = null;
	[SerializeField] protected UILabel m_next_reward_item_label = null;
	[SerializeField] protected UILabel m_next_reward_item_rarity = null;
	[SerializeField] protected Transform m_next_reward_icon_root = null;
	[SerializeField] protected UILabel m_next_reward_none_label = null;
	[SerializeField] protected WWWTexture m_banner_tex = null;
	[SerializeField] protected UIEventListener m_banner_button = null;
	[SerializeField] protected RankingCountTypeDef m_ranking_count_type = RankingCountTypeDef.TRAVEL_POINT;
	private List< SvRotationBanner > m_banner_list = null;
	private ItemIcon m_item_icon = null;

	private ConnectBase m_connector = new ConnectBase( );
	private string m_banner_url;

	public virtual void SetUp( SvEventData event_data = null )
	{
		this.SetBanner( event_data );

		// A missing event sends -1 as the event type.
		m_connector.Request
		(
			GameGetUserTravelEventDataRequest.Create(event_data != null ? event_data.event_type : -1),
			( success, response ) =>
			{
				if( success )
				{
					GameGetUserTravelEventDataResponse serverRes = response as GameGetUserTravelEventDataResponse;
					SetUp(serverRes.is_info_enable, serverRes.my_point, serverRes.my_rank, serverRes.next_reward, event_data);
				}
			},
			false, true, null, null
		);
	}

	public virtual void SetUp(int is_info_enable,  int my_point, int my_rank, SvTravelPointNextReward next_reward, SvEventData event_data )
	{
		// A value other than 1 leaves the active state as it is.
		if (is_info_enable == 1)
		{
			this.gameObject.SetActive(true);
		}

		// ■ランキング Point
		if (TravelUtil.HasRanking(event_data) == false)
		{
			// Point text is set either way. Rank text is written only when the event has ranking,
			// and a negative rank shows the no-ranking text.
			m_my_point_label.text = string.Format(Localization.Get("TRAVEL_MAP_USER_POINT"), my_point);
		}
		else
		{
			// ■ランキング
			m_my_point_label.text = string.Format(Localization.Get("TRAVEL_MAP_USER_POINT"), my_point);
			if (my_rank < 0)
			{
				m_my_rank_label.text = Localization.Get("TRAVEL_MAP_USER_RANKING_NONE");
			}
			else
			{
				// A non-negative rank is also stored, with the points, in the shared record for
				// m_ranking_count_type, which RefreshRanking reads.
				SvUserCurrentRanking cur_ranking = UserDataManager.CurrentRanking[m_ranking_count_type];
				if (cur_ranking != null)
				{
					cur_ranking.rank = my_rank;
					cur_ranking.point = my_point;
				}

				m_my_rank_label.text = string.Format(Localization.Get("TRAVEL_MAP_USER_RANKING"),my_rank);
			}
		}

		// ■次の報酬
		if (next_reward != null && next_reward.remain_point > 0)
		{
			// Reward details appear only for a reward with more than zero remaining points;
			// otherwise the none label shows and the rarity label is hidden.
			int category = next_reward.item_category;
			int id = next_reward.item_id;
			int num = next_reward.item_num;

			m_next_reward_point_label.text = string.Format(Localization.Get("TRAVEL_MAP_NEXT_REWARD_REMAIN_POINT"), next_reward.remain_point);
			m_next_reward_item_label.text = ItemUtil.GetItemName(category, id);

			// アイテム表示
			m_item_icon = IconBase.Create<ItemIcon>(IconType.Item);
			m_item_icon.SetItem(category,id,num);
			m_item_icon.SetButtonStyle(false);
			m_item_icon.SetDepth(3);
			if (m_item_icon != null)
			{
				// Each call creates a new icon, which is parented under the icon root at zero
				// offset and unit scale.
				var item_transform = m_item_icon.transform;
				item_transform.parent = m_next_reward_icon_root;
				item_transform.localPosition = Vector3.zero;
				item_transform.localScale = Vector3.one;
			}
			SetNextRewardActive(true);

			// For wanted poster rewards the hero's starting rarity is shown as well.
			if (category == ItemDef.HERO_WANTED_POSTER)
			{
				m_next_reward_item_rarity.gameObject.SetActive(true);
				m_next_reward_item_rarity.text = string.Format(Localization.Get("TRAVEL_MAP_NEXT_REWARD_RARITY"), HeroUtil.GetInitRarity(id));
			}
			else
			{
				m_next_reward_item_rarity.gameObject.SetActive(false);
			}
		}
		else
		{
			SetNextRewardActive(false);
			m_next_reward_item_rarity.gameObject.SetActive(false);
		}
	}

	public void RefreshRanking()
	{
		// ■ランキング
		SvUserCurrentRanking cur_ranking = UserDataManager.CurrentRanking[m_ranking_count_type];
		if (cur_ranking != null)
		{
			// A rank of 0 or below leaves the label unchanged.
			if (cur_ranking.rank > 0)
			{
				m_my_rank_label.text = string.Format(Localization.Get("TRAVEL_MAP_USER_RANKING"), cur_ranking.rank);
			}
		}
	}


	private void SetNextRewardActive(bool is_active)
	{
		// The none label is the inverse of the reward parts: it shows exactly when they are
		// hidden.
		m_next_reward_none_label.gameObject.SetActive(!is_active);
		m_next_reward_item_label.gameObject.SetActive(is_active);
		m_next_reward_point_label.gameObject.SetActive(is_active);
		m_next_reward_info.SetActive(is_active);
		m_next_reward_icon_root.gameObject.SetActive(is_active);
	}

	public void SetBanner( SvEventData event_data = null )
	{
		// The group comes from TravelUtil.GetBannerDisplayGroup, so each free event type has its
		// own banners.
		m_banner_list = BaseDataManager.GetRotationBanner( TravelUtil.GetBannerDisplayGroup( event_data ) );
		
		// With no banners or no banner texture, the button and URL stay unset.
		if (m_banner_list.Count == 0 || m_banner_tex == null)
		{
			return;
		}

		if (m_banner_list.Count > 0)
		{
			//バナーは一つのみ
			m_banner_url = m_banner_list[0].action_url;
			m_banner_button.onClick = OnClickBanner;
			// Only the first banner is used; ".png" is appended to its file name and it is fetched
			// from the banner asset URL.
			m_banner_tex.SetUrl(NetworkContext.bannerAssetURL);
			m_banner_tex.StartDownLoad(string.Format("{0}.png",m_banner_list[0].banner_file_name));
		}
	}

	void OnClickBanner(GameObject go)
	{
		// Opens the banner's action URL appended to the banner web base URL.
		InfoWindow.Open(null, NetworkContext.bannerWebURL + m_banner_url, false, false);
	}
}

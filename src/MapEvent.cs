/*
 * Specializes the map for the event series. Outside tutorials it evaluates insertion dialogs. It
 * adds stub entries for weekly quests the user doesn't hold yet, with a single warning message. It
 * decides, per quest board hub, whether to enable, tint or hide it based on quest expiry, and
 * schedules hiding at expiry time. It sorts quest lists by descending priority, then ascending id.
 */
using UnityEngine;
using System.Collections;

public class MapEvent : MapBase
{
	protected override int	m_map_series { get { return GameDef.MAP_SERIES_EVENT; } }

	public override void InsertDialog_ExceptBackFromRTS()
	{
		base.InsertDialog_ExceptBackFromRTS();

		if( !TutorialManager.IsTutorial ) {
			SingletonBase<DialogInsertionManager>.Instance.EvalInsertion( InsertionPlaceDef.MAP_TREASURE, InsertionDialogType.CpShopOffer, InsertionDialogType.TodaysNews );
		}
	}

	protected override void GetUserQuestAdditve( int area_id, int hub_id, System.Collections.Generic.List<SvQuestAllData> quests )
	{
		// Ensures at most one instant message per call, worded with the weekday bits of the first
		// missing weekly quest.
		bool has_warning = false;
		
		// マップ更新時に受注していないエクストラクエストを取得できたら受注していなくても受けていると判定する
		foreach( var q in QuestUtil.GetBaseQuestsByAreaAndHub( area_id, hub_id ) ) {
			// サーバ更新で受けていないクエストも受けた判定にする
			if( q.activate_condition == (int)QUEST_CONDITION.WEEK && QuestUtil.GetUserQuestByID( q.id ) == null ) {
				// ユーザークエストを詰めておく
				var add_quest = new SvQuestAllData();
				add_quest.quest_id = q.id;

				if( !has_warning ) {
					SingletonBase<UIInstantMessage>.Instance.Add( string.Format( Localization.Get( "QUEST_LIST_WEEKLY_WARNING" ), GetWeekText( q.activate_parameter ) ) );
					has_warning = true;
				}

				quests.Add( add_quest );
			}
		}

		// The base runs after the stubs are added, so it sees them in the list.
		base.GetUserQuestAdditve( area_id, hub_id, quests );
	}

	protected override void CheckHubOpen()
	{
		// 各エリアに存在しているウィークリー、イベントクエストで、有効かの判定
		System.Collections.Generic.Dictionary<int, int> invailds = new System.Collections.Generic.Dictionary<int, int>();
		System.Collections.Generic.Dictionary<int, int> expiration = new System.Collections.Generic.Dictionary<int, int>();
		// A quest is live when the user holds it and it either has no expiry (0) or its expiry is
		// still in the future; the future case also starts a timer that hides the hub at that
		// moment.
		foreach( var base_quest in QuestUtil.GetBaseQuestBySeries( m_series.GetIds() ) ) {
			var q = QuestUtil.GetUserQuestByID( base_quest.id );

			bool is_now = false;
			if( q != null ) {
				if( q.has_expiration == 0 ) {
					is_now = true;
				}
				else {
					if( TimeUtil.GetDateTime( q.expiration_time, true ) > TimeUtil.Now ) {
						is_now = true;
						// 有効期限後タイマー起動してHubを更新する
						StartCoroutine( FriendShareDisable( base_quest.area_id, base_quest.position_id, ( float )( TimeUtil.GetDateTime( q.expiration_time, true ) - TimeUtil.Now ).TotalSeconds ) );
					}
				}
			}

			// Invasion quests count as live even when the user has no record of them.
			if( is_now || base_quest.type == SbQuestType.INVASION ) {
				if( q == null ) {
					// The key is the hub's position id and the value is its area id. A live held
					// quest writes 0, and 0 is never overwritten, so the result doesn't depend on
					// quest order: a hub is tinted only if none of its live quests is held.
					if( !invailds.ContainsKey( base_quest.position_id ) ) {
						invailds[ base_quest.position_id ] = base_quest.area_id;
					}
				}
				else {
					invailds[ base_quest.position_id ] = 0;
				}
				HubEnable( base_quest.area_id, base_quest.position_id, true );
				// A live quest writes 0 here, so a hub is hidden only when every one of its quests
				// is non-live.
				expiration[ base_quest.position_id ] = 0;
			}
			else {
				if( !expiration.ContainsKey( base_quest.position_id ) ) {
					expiration[ base_quest.position_id ] = base_quest.area_id;
				}
			}
		}

		// invailds == 有効なクエストを持っていないクエストボード。disalbledし、◯で選択してもえらべないようにする。残り0になった時は、個別に更新をかける
		foreach( int key in invailds.Keys ) {
			if( invailds[ key ] != 0 ) {
				HubSetDisabledColor( invailds[ key ], key );
			}
		}
		// expiration == 無効なクエストだけを持っているクエストボードを非表示にする。
		foreach( int key in expiration.Keys ) {
			if( expiration[ key ] != 0 ) {
				HubInvisible( expiration[ key ], key );
			}
		}
	}

	private System.Collections.IEnumerator FriendShareDisable( int area_id, int hub_id, float time )
	{
		// Waits for the seconds remaining until expiry, as computed by the caller.
		yield return new WaitForSeconds( time );

		HubInvisible( area_id, hub_id );
	}

	private string GetWeekText( int week_bits )
	{
		string str = string.Empty;
		// The shift walks bits 0 to 6, matching Monday to Sunday. For example, bits 5 give Monday,
		// delimiter, Wednesday. Higher bits are ignored, and 0 yields an empty string.
		int shift = 1;
		string delimiter = Localization.Get( "QUEST_LIST_WEEK_DELIMITER" );
		string[] week_strs = new string[] {
			Localization.Get("QUEST_LIST_WEEK_MON"),
			Localization.Get("QUEST_LIST_WEEK_TUE"),
			Localization.Get("QUEST_LIST_WEEK_WED"),
			Localization.Get("QUEST_LIST_WEEK_THU"),
			Localization.Get("QUEST_LIST_WEEK_FRI"),
			Localization.Get("QUEST_LIST_WEEK_SAT"),
			Localization.Get("QUEST_LIST_WEEK_SUN")
		};
		bool is_first = true;
		foreach( var week_str in week_strs ) {
			if( ( week_bits & shift ) == shift ) {
				if( !is_first ) {
					str += delimiter;
				}
				str += week_str;
				is_first = false;
			}
			shift <<= 1;
		}

		return str;
	}

	protected override int QuestListSort( SvQuestAllData a, SvQuestAllData b )
	{
		SvQuestData a_base = QuestUtil.GetBaseQuestByID( a.quest_id );
		SvQuestData b_base = QuestUtil.GetBaseQuestByID( b.quest_id );
		if( a_base.priority != b_base.priority ) {
			// With priorities 3 for a and 5 for b this returns 2, so b sorts first; equal
			// priorities fall back to ascending quest id.
			return b_base.priority - a_base.priority;// 新しいイベントクエストを上に表示
		}
		else {
			return a.quest_id - b.quest_id;// id 順に表示
		}
	}
}

/*
 * Queries the master event list by event type. One method returns every event of a type running
 * now, and the other tells whether a given time falls in any event of that type.
 */
using System.Collections.Generic;

public static class EventUtil {
	
	/// <summary>
	/// 指定タイプのイベントのみ取得
	/// </summary>
	public static List<SvEventData>  GetCurrentEventData_ByEvenType( int gamedef_event_type ) {
		List<SvEventData> ret_list = new List<SvEventData>();
		foreach( KeyValuePair<int, SvEventData> kvp in BaseDataManager.GetBaseData().eventList ) {
			if( TimeUtil.IsBetweenNow( kvp.Value.term_start, kvp.Value.term_end ) == false ) { continue; }
			if( kvp.Value.event_type != gamedef_event_type ) { continue; }
			ret_list.Add( kvp.Value );
		}
		return ret_list;
	}
	
	/// <summary>
	/// 指定時間が指定タイプのイベントの開催期間内かどうか
	/// </summary>
	public static bool IsEventOnSessionAfter( int gamedef_event_type, long time ) {
		foreach( KeyValuePair<int, SvEventData> kvp in BaseDataManager.GetBaseData().eventList ) {
			if( kvp.Value.event_type != gamedef_event_type ) { continue; }
			// This returns on the first event of the type whose term contains the time.
			if( TimeUtil.IsBetween( time, kvp.Value.term_start, kvp.Value.term_end ) ) { return true; }
		}
		return false;
	}
}

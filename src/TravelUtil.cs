/// <summary>
/// Classifies travel events by type and counters. Only the three free event types can lack ranking
/// or achievement, each of which requires its counter to be positive. A null event and every other
/// type count as having both. GetType combines the two checks, and the banner group is chosen by
/// free type.
/// </summary>
public class TravelUtil
{
	public enum FreeTravelType
	{
		BOTH = 0,
		ACHIVEMENT_ONLY = 1,
		RANKING_ONLY = 2,
		NONE = 3,
	}

	/// <summary>
	/// For a free event with event_ranking 0 and event_achievement 3, HasRanking is false and
	/// HasAchievement is true, which gives ACHIVEMENT_ONLY.
	/// </summary>
	public static FreeTravelType GetType( SvEventData eventData )
	{
		if (HasRanking(eventData))
		{
			if (HasAchievement(eventData))
			{
				return FreeTravelType.BOTH;
			}
			return FreeTravelType.RANKING_ONLY;
		}
		
		if (HasAchievement(eventData))
		{
			return FreeTravelType.ACHIVEMENT_ONLY;
		}

		return FreeTravelType.NONE;
	}

	public static bool IsFreeTravel( SvEventData eventData )
	{
		// Unlike HasRanking and HasAchievement, a null event here counts as not free.
		if (eventData == null)
		{
			return false;
		}

		switch(eventData.event_type)
		{
		case GameDef.EVENT_TYPE_EVENT_FREE1:
		case GameDef.EVENT_TYPE_EVENT_FREE2:
		case GameDef.EVENT_TYPE_EVENT_FREE3:
			return true;
		}

		return false;
	}

	public static bool HasRanking(SvEventData travelEvent)
	{
		if (travelEvent == null)
		{
			return true;
		}

		switch (travelEvent.event_type)
		{
		case GameDef.EVENT_TYPE_EVENT_FREE1:
		case GameDef.EVENT_TYPE_EVENT_FREE2:
		case GameDef.EVENT_TYPE_EVENT_FREE3:
			return travelEvent.event_ranking > 0;
		}

		return true;
	}

	public static bool HasAchievement( SvEventData travelEvent )
	{
		if ( travelEvent == null )
		{
			return true;
		}

		switch ( travelEvent.event_type )
		{
			case GameDef.EVENT_TYPE_EVENT_FREE1:
			case GameDef.EVENT_TYPE_EVENT_FREE2:
			case GameDef.EVENT_TYPE_EVENT_FREE3:
				return travelEvent.event_achievement > 0;
		}

		return true;
	}

	/// <summary>
	/// Banner groups: EVENT_FREE1 gives 4, EVENT_FREE2 gives 5, EVENT_FREE3 gives 6, and everything
	/// else, null included, gives 2.
	/// </summary>
	public static int GetBannerDisplayGroup( SvEventData event_data )
	{
		// IsFreeTravel rules out null before event_type is read.
		if ( IsFreeTravel( event_data ) )
		{
			switch ( event_data.event_type )
			{
				case GameDef.EVENT_TYPE_EVENT_FREE1:
					return 4;
				case GameDef.EVENT_TYPE_EVENT_FREE2:
					return 5;
				case GameDef.EVENT_TYPE_EVENT_FREE3:
					return 6;
			}
		}

		return 2;
	}

}

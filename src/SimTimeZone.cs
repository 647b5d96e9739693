/*
 * Works out whether the simulation shows day or night and picks which asset set to use. Current is
 * Day unless time zones are enabled, meaning the intro tutorial is done and the define value is
 * exactly 1. When enabled, the local hour decides. GetCurrentAgito returns the first agito model
 * whose term contains the current time, or a built-in default that covers all times. GetOcean,
 * GetIsland and GetHotspring choose the day or night asset name and fall back to the other one
 * when the requested name is empty.
 */
using System;

/// <summary> シミュレーション時間帯ユーティリティ </summary>
public static class SimTimeZone
{
	/// <summary> 時間帯区分 </summary>
	public enum Type
	{
		Night		= 0,	// 夜
		Day			= 1,	// 昼
	}

	/// <summary> 現在の時間帯を取得 </summary>
	public static Type Current
	{
		get
		{
			if (UseTimezone == false)
			{	// 時間帯有効か判定
				// When time zones are disabled, the result is always Day.
				return Type.Day;
			}

			int hour = TimeUtil.Now.Hour;
			// Hours 19–23 and 0–4 count as night, and 5–18 as day. For example, 18:59 is day and
			// 19:00 is night.
			if ((19 <= hour) || (hour < 5))
			{	// 19:00以降、もしくは5:00より前なら夜
				return Type.Night;
			}

			return Type.Day;
		}
	}

    /// <summary> 時間帯を利用するか </summary>
    public static bool UseTimezone
    {
        get
        {
			if (TutorialManager.IsIntroDone == false)
			{	// チュートリアル完了する前は昼固定
				return false;
			}

			float data = BaseDataManager.GetDefineData(DefineDataType.SIM_TIMEZONE_ENABLE);

			// Only an exact value of 1 enables time zones; any other value, such as 0 or 2,
			// disables them.
			return (data == 1f);
        }
    }

    /// <summary> デフォルトのエージトモデル </summary>
	private static SvAgitoModel s_default_model = new SvAgitoModel()
	{
        island_day      = "_sim_homeport_islandbaseday_01_.prefab",
        island_night    = "_sim_homeport_islandbase_01_.prefab",
        ocean_day       = "_other_simarea_oceanday_01_01_.prefab",
        ocean_night     = "_other_simarea_ocean_01_01_.prefab",
        hotspring_day   = "_sim_homeport_treeday_01_01_.tga",
        hotspring_night = "_sim_homeport_tree_01_01_.tga",
		term_start      = 0,
		term_end        = Int64.MaxValue,
	};

	/// <summary> 現在を有効期間に持つエージトモデルを取得 </summary>
	public static SvAgitoModel GetCurrentAgito()
	{
        BaseData data = BaseDataManager.GetBaseData();

        SvAgitoModel[] all = data.agitoModelList;
		if (all != null)
		{
			// Uses TimeManager.CurrentTime, while Current uses TimeUtil.Now; the term check is
			// half-open, with the start included and the end excluded.
			long now = TimeManager.CurrentTime;

			// Models are checked in list order, so when terms overlap the earliest entry wins.
			foreach (SvAgitoModel model in all)
			{
				if ((model.term_start <= now) && (now < model.term_end))
				{	// 有効期間内なら抜ける
					return model;
				}
			}
		}

        // これもなかったら昼固定
        return s_default_model;
	}
    
    public static string GetOcean(SvAgitoModel model, Type time )
    {
        if(time == Type.Day)
        {
            // A null or empty day name falls back to the night name, which may itself be empty.
            if(model.ocean_day == null || model.ocean_day == string.Empty)
            {
                return model.ocean_night;
            }

            return model.ocean_day;
        }
        else
        {
            if(model.ocean_night == null || model.ocean_night == string.Empty)
            {
                return model.ocean_day;
            }

            return model.ocean_night;
        }
    }

    /// <summary>
    /// Uses the same fallback rule as GetOcean, applied to the island assets.
    /// </summary>
    public static string GetIsland( SvAgitoModel model, Type time )
    {
        if(time == Type.Day)
        {
            if(model.island_day == null || model.island_day == string.Empty)
            {
                return model.island_night;
            }

            return model.island_day;
        }
        else
        {
            if(model.island_night == null || model.island_night == string.Empty)
            {
                return model.island_day;
            }

            return model.island_night;
        }
    }
    
    public static string GetHotspring( SvAgitoModel model )
    {
        // Unlike GetOcean and GetIsland, this reads Current itself instead of taking the time zone
        // as a parameter.
        if( Current == Type.Day )
        {
            if(model.hotspring_day == null || model.hotspring_day == string.Empty)
            {
                return model.hotspring_night;
            }

            return model.hotspring_day;
        }
        else
        {
            if(model.hotspring_night == null || model.hotspring_night == string.Empty)
            {
                return model.hotspring_day;
            }

            return model.hotspring_night;
        }
    }
}

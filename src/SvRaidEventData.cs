/*
 * Raid event schedule: a start and end time, day of week, and a release_type and release_value
 * pair, with RaidHeroReleaseType naming type 1.
 */
using System;

[Serializable]
public class SvRaidEventData
	{
	public int id;

	public long start_tm;

	public long end_tm;

	public int day_of_week;

	public int release_type;

	public int release_value;
}

// SvRaidEventData.release_type
public enum RaidHeroReleaseType
{
	LEVEL = 1,
}

using System;
using System.Collections.Generic;
using Xunit;

// The tower opens only while a tower event runs (TowerUtil, on the base data's events and the
// server time).
[Collection("Engine")]
public class TowerTests : IDisposable
{
	static readonly long NOW = (long)(new DateTime(2026, 3, 1, 3, 0, 0) - new DateTime(1970, 1, 1)).TotalMilliseconds;

	public TowerTests()
	{
		UnityEngine.EngineHost.Reset();
		SetServerTime(NOW);
	}

	public void Dispose()
	{
		UnityEngine.EngineHost.Reset();
	}

	static void SetEvents(params SvEventData[] events)
	{
		BaseData base_data = NewBaseData();
		base_data.eventList = new Dictionary<int, SvEventData>();
		foreach (SvEventData e in events) base_data.eventList[e.id] = e;
		BaseDataManager.SetBaseData(base_data);
	}

	[Fact]
	public void TheTowerIsHeldOnlyDuringATowerEventsTerm()
	{
		SvEventData ended_tower = new SvEventData { id = 1, event_type = GameDef.EVENT_TYPE_TOWER, term_start = NOW - 48 * HOUR, term_end = NOW - HOUR };
		SvEventData other_event = new SvEventData { id = 2, event_type = GameDef.EVENT_TYPE_TOWER + 1, term_start = NOW - HOUR, term_end = NOW + HOUR };
		SetEvents(ended_tower, other_event);
		Assert.False(TowerUtil.IsHoldEvent());
		Assert.Null(TowerUtil.GetHoldEvent());

		SvEventData tower = new SvEventData { id = 3, event_type = GameDef.EVENT_TYPE_TOWER, term_start = NOW - HOUR, term_end = NOW + HOUR };
		SetEvents(ended_tower, other_event, tower);
		Assert.True(TowerUtil.IsHoldEvent());
		Assert.Same(tower, TowerUtil.GetHoldEvent());
	}
}

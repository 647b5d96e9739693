using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Achievements and daily missions: an achievement's receive reply through the game's parser into
// the user's data, as ConnectBase hands it on, with the achievement's next step; the daily mission
// list's order (completed missions first, DailyEventCell.CompareFunc). The mission window is made
// from a prefab that is not here.
[Collection("Engine")]
public class MissionTests : IDisposable
{
	public MissionTests()
	{
		EngineHost.Reset();
		UserData user = new UserData();
		user.param = new SvUserParam { name = "Captain", gold = 700 };
		user.cp = new SvUserCP { cp_free = 10, cp_total = 10 };
		UserDataManager.SetUserData(user, true);
	}

	public void Dispose()
	{
		EngineHost.Reset();
	}

	[Fact]
	public void ReceivedAchievementGemsReachTheUserAndTheNextStepFollows()
	{
		GameReceiveUserAchievementItemResponse res = Parse<GameReceiveUserAchievementItemResponse>("{\"res\":0,"
			+ "\"next\":{\"achievement_type\":1,\"achievement_id\":13,\"progress\":4,\"progress_max\":20,\"is_receivable\":0,"
			+ "\"reward_list\":[{\"category\":2,\"id\":0,\"num\":50}],\"title_text\":\"Win 20 battles\"},"
			+ "\"user_data\":{\"cp\":{\"cp_free\":60,\"cp_total\":60}}}");
		Assert.True(res.IsSuccess());
		UserDataManager.SetUserData(res.user_data);

		Assert.Equal(60, UserDataManager.Cp.cp_total);
		// What the reply leaves out stays as it was.
		Assert.Equal(700, UserDataManager.Param.gold);
		Assert.Equal(13, res.next.achievement_id);
		Assert.Equal(20, res.next.progress_max);
		Assert.Equal(50, Assert.Single(res.next.reward_list).num);
	}

	[Fact]
	public void CompletedDailyMissionsAreListedFirst()
	{
		GameGetUserDailyMissionResponse res = Parse<GameGetUserDailyMissionResponse>("{\"res\":0,\"missions\":["
			+ "{\"mission_id\":1,\"val\":1,\"max_val\":3,\"is_completed\":0},{\"mission_id\":2,\"val\":5,\"max_val\":5,\"is_completed\":1},"
			+ "{\"mission_id\":3,\"val\":0,\"max_val\":1,\"is_completed\":0}]}");
		List<Transform> cells = new List<Transform>();
		Dictionary<Transform, int> ids = new Dictionary<Transform, int>();
		foreach (SvDailyMission mission in res.missions)
		{
			GameObject go = new GameObject("daily_event_cell");
			go.SetActive(false);
			DailyEventCell cell = go.AddComponent<DailyEventCell>();
			typeof(DailyEventCell).GetField("m_mission", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cell, mission);
			cells.Add(go.transform);
			ids[go.transform] = mission.mission_id;
		}

		cells.Sort(DailyEventCell.CompareFunc);
		Assert.Equal(2, ids[cells[0]]);
		// The open missions have no order between them.
		Assert.Equal(0, DailyEventCell.CompareFunc(cells[1], cells[2]));
	}
}

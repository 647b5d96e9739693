using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Base of the tests that go through the game's network as the first scene joins it: the engine
// world reset, the game-server stand-in started on 127.0.0.1 (it answers from its data files and
// logs what it was sent), the game pointed at it, and the network root (ServerWebAccessInitializer)
// created. Errors and exceptions the engine loop logs are collected: a test passes only with none.
public abstract class GameServerTest : IDisposable
{
	protected const long HOUR = 3600L * 1000L;
	// Frames to wait for a reply at most; the loop sleeps a millisecond a frame while one is out.
	protected const int WAIT = 20000;
	// Server time of the tests: 2026-01-01 03:00 UTC, which the game shows as 12:00 JST.
	protected static readonly long NOON = (long)(new DateTime(2026, 1, 1, 3, 0, 0) - new DateTime(1970, 1, 1)).TotalMilliseconds;

	protected readonly GameServerStub.Server m_server = new GameServerStub.Server();
	protected readonly List<string> m_errors = new List<string>();

	protected GameServerTest()
	{
		EngineHost.Reset();
		Application.logMessageReceived += OnLog;
		// The managers keep a static slot per server type that outlives a destroyed object.
		foreach (Type t in new[] { typeof(ServerWebAccessManager), typeof(ServerWebAccessControl) })
			((IDictionary)t.GetField("instanceDic", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		NetworkContext.commonURL = m_server.Start();
		TimeManager.ServerTime = NOON;
		TimeUtil.flushDateTime = true;
		new GameObject("network").AddComponent<ServerWebAccessInitializer>();
		EngineHost.RunFrames(2);
	}

	public virtual void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		m_server.Stop();
		EngineHost.Reset();
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Error || type == LogType.Exception) m_errors.Add(condition);
	}

	/// <summary>The actions the server was sent, in order, e.g. "game/SetConfig.do".</summary>
	protected string[] Sent()
	{
		return m_server.Requests.ConvertAll(r => r.Path).ToArray();
	}

	/// <summary>The form fields of the last request for path.</summary>
	protected Dictionary<string, string> Fields(string path)
	{
		return m_server.Requests.FindLast(r => r.Path == path).Fields;
	}

	/// <summary>Master data with the tables the base data manager reads unguarded.</summary>
	protected static BaseData NewBaseData()
	{
		BaseData data = new BaseData();
		data.heroList = new Dictionary<int, SvHeroData>();
		data.heroPersonalList = new Dictionary<int, SvHeroPersonalData>();
		data.heroRarityList = new Dictionary<int, SvHeroRarityData>();
		data.crewList = new Dictionary<int, SvCrewData>();
		data.shipList = new Dictionary<int, SvShipData>();
		data.landmarkList = new Dictionary<int, SvLandmarkData>();
		data.questList = new Dictionary<int, SvQuestData>();
		data.regulationBattleList = new Dictionary<int, SvRegulationBattle>();
		data.mapList = new SvMapData[0];
		data.questRewardPackList = new SvQuestRewardPackData[0];
		data.questRewardFixedList = new SvQuestRewardFixedData[0];
		data.defineList = new SvDefine[0];
		data.resCodeList = new SvResCodeData[0];
		return data;
	}

	protected static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	protected static void SetField(object target, string name, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new ArgumentException(name);
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

// Base of the tests that go through the game's network as the first scene joins it: the engine
// world reset, the game-server stand-in started on 127.0.0.1 (it answers from its data files and
// logs what it was sent), the game pointed at it, and the network root (ServerWebAccessInitializer)
// created. Errors and exceptions the engine loop logs are collected: a test passes only with none.
public abstract class GameServerTest : IDisposable
{
	// Frames to wait for a reply at most; the loop sleeps a millisecond a frame while one is out.
	protected const int WAIT = 20000;

	protected readonly GameServerStub.Server m_server = new GameServerStub.Server();
	protected readonly ErrorLog m_errors = new ErrorLog();

	protected GameServerTest()
	{
		EngineHost.Reset();
		m_errors.Watch();
		ClearAccessManagerSlots();
		NetworkContext.commonURL = m_server.Start();
		SetServerTime(NOON);
		new GameObject("network").AddComponent<ServerWebAccessInitializer>();
		EngineHost.RunFrames(2);
	}

	public virtual void Dispose()
	{
		m_errors.Dispose();
		m_server.Stop();
		EngineHost.Reset();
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
}

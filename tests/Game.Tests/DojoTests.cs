using System;
using UnityEngine;
using Xunit;

// The dojo (Dojo.CheckDojoData): it fetches the player's dojo data from the game-server stand-in, then
// asks SceneManager for the dojo scene. The dojo screen itself is a scene prefab that is not here, so
// the scene change is asked for and never ends.
[Collection("Engine")]
public class DojoTests : IDisposable
{
	readonly GameServerStub.Server m_server = new GameServerStub.Server();
	readonly ErrorLog m_errors = new ErrorLog();

	public DojoTests()
	{
		EngineHost.Reset();
		ClearAccessManagerSlots();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", m_server.Start());
		NetworkContext.commonURL = NetworkContext.rootURL;
		// The start's root objects (UIManager logs that its ui_root prefab is not here first).
		GameRoot.Create();
		m_errors.Watch();
		EngineHost.RunFrames(2);
	}

	public void Dispose()
	{
		m_errors.Dispose();
		EngineHost.Reset();
		m_server.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
	}

	[Fact]
	public void EnteringTheDojoFetchesItsDataThenAsksForTheDojoScene()
	{
		Assert.True(SceneManager.IsDone);
		Dojo.CheckDojoData();
		Assert.True(EngineHost.RunUntil(() => !SceneManager.IsDone, 20000), string.Join("\n", m_errors));

		Assert.Equal("game/DojoGetData.do", m_server.Requests[m_server.Requests.Count - 1].Path);
		Assert.Empty(m_errors);
	}
}

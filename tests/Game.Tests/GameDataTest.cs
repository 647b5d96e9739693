using System;
using UnityEngine;

// Base of the tests that go through the game's rules on master and user data of their own: the
// engine world reset, and the base and user data a test fills in and hands to the managers.
public abstract class GameDataTest : IDisposable
{
	protected readonly BaseData m_base = NewBaseData();
	protected readonly UserData m_user = NewUserData();

	protected GameDataTest()
	{
		EngineHost.Reset();
	}

	public virtual void Dispose()
	{
		EngineHost.Reset();
	}

	// The base and user data as the game receives them from the server.
	protected void Apply()
	{
		BaseDataManager.SetBaseData(m_base);
		UserDataManager.SetUserData(m_user, true);
	}
}

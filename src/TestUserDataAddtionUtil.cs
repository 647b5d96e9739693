/*
 * Adds heroes, ships or crew to the test account through a debug shortcut request. Every public
 * overload ends in AddUserData, which clears isDone and starts IAddUserData. On success
 * CallbackResponse requests user data, and CallbackUserData writes it into UserDataManager and
 * TimeManager before setting isDone. Failures call IntegrationTest.Fail.
 */
using UnityEngine;
using System.Collections;

public class TestUserDataAddtionUtil : MonoBehaviour
{
	/// <summary>
	/// Each value is cast to int and sent as the request's category, so the numbers matter more
	/// than the names.
	/// </summary>
	public enum category
	{
		hero = 6,
		ship = 4 ,
		crew =7,
	}
	bool m_Done = false;
	public bool isDone { get { return m_Done; } }

	void Start()
	{

	}
	void Update ()
	{
	
	}

	public void AddUserData (category category , int id)
	{
		// The single id is wrapped in a one-element array.
		AddUserData (category, new int[]{id});
	}

	public void AddUserData (category category , int[] id)
	{
		UnityEngine.Debug.Log("------AddUserData------");
		m_Done = false;
		StartCoroutine(IAddUserData(category , id));
	}

	public void AddUserDataHero (int[] id)
	{
		AddUserData (category.hero, id);
	}

	public void AddUserDataShip (int[] id)
	{
		AddUserData (category.ship, id);
	}


	public void AddUserDaraCrew (int[] id)
	{
		AddUserData (category.crew, id);
	}

	ServerWebResponse m_Response = null;
	private ConnectBase m_Connector = new ConnectBase();

	protected void Destroy()
	{
		if (m_Connector != null && m_Connector.IsConnecting)
		{
			m_Connector.Abort();
		}
		m_Connector = null;
		m_Response = null;

	}

	public IEnumerator IAddUserData(category category , int[] id)
	{
		// With no common URL the coroutine ends without a request and isDone stays false.
		if (NetworkContext.commonURL == string.Empty)
		{
			yield break;
		}
		m_Response = null;
		m_Connector.Request(
			DbgDbgUserAdditionShortcutRequest.Create((int)category , id), 
			CallbackResponse
		);
		yield break;
	}
	private void Error()
	{
		if (m_Response != null)
		{
			IntegrationTest.Fail(this.gameObject , "エラー");
		}
	}

	private void CallbackResponse(bool success, ServerWebResponse response)
	{
		if (success)
		{
			// User data is reloaded only after the addition succeeds.
			m_Connector.Request(
				GameGetUserDataRequest.Create(),
				this.CallbackUserData);
		}
		else
		{
			IntegrationTest.Fail(this.gameObject , "UserDataの更新に失敗しました");
		}
	}

	private void CallbackUserData(bool success, ServerWebResponse response)
	{
		if (success)
		{
			GameGetUserDataResponse res = response as GameGetUserDataResponse;
			UserDataManager.SetUserData(res.user_id,res.friend_code, res.user_data,true);
			TimeManager.ServerTime = res.server_time;
			m_Done = true;
		}
		else
		{
			IntegrationTest.Fail(this.gameObject , "UserDataが取得できませんでした");
		}
	}
}

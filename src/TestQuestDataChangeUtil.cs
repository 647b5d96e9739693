/*
 * CrearAllQuest starts ICrearAllQuest, which sends a debug user-quest request with the argument
 * "true". On success CallbackResponse requests user data, and CallbackUserData writes it into
 * UserDataManager and TimeManager before setting isDone. A failure at either step calls
 * IntegrationTest.Fail.
 */
using UnityEngine;
using System.Collections;

public class TestQuestDataChangeUtil : MonoBehaviour
{
	public enum category
	{
		hero = 6,
		ship = 4 ,
	}
	bool m_Done = false;
	public bool isDone { get { return m_Done; } }

	void Start()
	{

	}
	void Update ()
	{
	
	}

	public void CrearAllQuest ()
	{
		UnityEngine.Debug.Log("------AddUserData------");
		m_Done = false;
		StartCoroutine(ICrearAllQuest("true"));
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

	public IEnumerator ICrearAllQuest(string arg)
	{
		// With no common URL the coroutine ends without a request, so isDone stays false.
		if (NetworkContext.commonURL == string.Empty)
		{
			yield break;
		}
		m_Response = null;
		m_Connector.Request(
			DbgDbgUserQuestRequest.Create(arg), 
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
			// User data is fetched only after the debug change succeeds, so the local copy
			// reflects it.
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

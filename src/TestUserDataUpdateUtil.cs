/*
 * Sets single user fields on the test account through debug requests, then reloads user data. Each
 * Update* wrapper passes a col_type and value to UpdateUserData, which clears both flags and
 * starts IUpdateUserData. That coroutine sends the request and waits for m_UserDataRequestFinish.
 * CallbackUserUpdate sets this flag and then requests user data, and CallbackUserData reloads
 * UserDataManager and sets m_Done. So the coroutine can end before isDone; wait on isDone instead.
 * AddGem follows the same callbacks with a separate "cpFree" add request.
 */
using UnityEngine;
using System.Collections;

public class TestUserDataUpdateUtil : MonoBehaviour 
{
//============================================
	bool m_Done = false;
	public bool isDone { get { return m_Done; } }

	void Start()
	{

	}

	void Update ()
	{
	
	}
	/*---------燃料入力----------*/
	public void UpdateFood(int value)
	{
		this.UpdateUserData(TestDbgUserDataRequest.col_type.food,value);
	}
	/*---------燃料MAX入力----------*/
	public void UpdateFoodMax(int value)
	{
		this.UpdateUserData(TestDbgUserDataRequest.col_type.foodMax,value);
	}
	/*---------資源入力----------*/
	public void UpdateGold(int value)
	{
		this.UpdateUserData(TestDbgUserDataRequest.col_type.gold,value);
	}
	/*---------資源MAX入力----------*/
	public void UpdateGoldMax(int value)
	{
		this.UpdateUserData(TestDbgUserDataRequest.col_type.goldMax,value);
	}
	/*---------装飾品ポイント入力----------*/
	public void UpdateDecorationPostring(int value)
	{
		this.UpdateUserData(TestDbgUserDataRequest.col_type.decorationPoint,value);
	}
	/*---------スタミナ入力----------*/
	public void UpdateStamina(int value)
	{
		this.UpdateUserData(TestDbgUserDataRequest.col_type.stamina,value);
	}
	/*---------スタミナMAX入力----------*/
	public void UpdateStaminaMax(int value)
	{
		this.UpdateUserData(TestDbgUserDataRequest.col_type.staminaMax,value);
	}
	/*---------提督ランク----------*/
	public void UpdatePvpCost(int value)
	{
		this.UpdateUserData(TestDbgUserDataRequest.col_type.pvpCost,value);
	}
	/*---------提督ランクの最大値----------*/
	public void UpdatePvpCostMax(int value)
	{
		this.UpdateUserData(TestDbgUserDataRequest.col_type.pvpCostMax,value);
	}
	/*---------所持できる艦娘数の最大----------*/
	public void UpdateHeroMax(int value)
	{
		this.UpdateUserData(TestDbgUserDataRequest.col_type.heroMax,value);
	}
	/*---------所持できる妖精(クルー)数の最大----------*/
	public void UpdateCrewMax(int value)
	{
		this.UpdateUserData(TestDbgUserDataRequest.col_type.crewMax,value);
	}
	/*---------レベル----------*/
	public void UpdateLevel(int value)
	{
		this.UpdateUserData(TestDbgUserDataRequest.col_type.level,value);
	}

	public void UpdateUserData(TestDbgUserDataRequest.col_type col , int value)
	{
		UnityEngine.Debug.Log("------UpdateUserData------");
		m_Done = false;
		m_UserDataRequestFinish = false;
		StartCoroutine(IUpdateUserData(col , value));
	}
	ServerWebResponse m_Response = null;
	private ConnectBase m_Connector = new ConnectBase();
	bool m_UserDataRequestFinish = false;
	

	protected void Destroy()
	{
		if (m_Connector != null && m_Connector.IsConnecting)
		{
			m_Connector.Abort();
		}
		m_Connector = null;
		m_Response = null;
		
	}

	public void AddGem (int value)
	{
		m_Done = false;
		m_UserDataRequestFinish = false;
		StartCoroutine(Addgem(value));
	}

	private IEnumerator Addgem(int value)
	{
		if (NetworkContext.commonURL == string.Empty)
		{
			yield break;
		}
		
		// A new connector is used for each call, so Destroy does not reach this request.
		ConnectBase m_connect = new ConnectBase ();
		
		// Sends the value in the third argument with the "add" operation; success goes through the
		// same follow-up reload.
		m_connect.Request(
			DbgDbgUserDataRequest.Create("cpFree" , 0 , value , "add"), 
			this.CallbackUserUpdate
			);
	}


	public IEnumerator IUpdateUserData(TestDbgUserDataRequest.col_type col , int val)
	{
		if (NetworkContext.commonURL == string.Empty)
		{
			Debug.LogWarning("NetworkContext.commonURL 初期化できていない");
			yield break;
		}
		m_Response = null;
		m_Connector.Request(
			TestDbgUserDataRequest.TestCreate(col,val), 
			this.CallbackUserUpdate
		);
		// Only a successful update sets this flag, so on failure the coroutine keeps polling.
		while (!m_UserDataRequestFinish)
		{
			yield return null;
		}
	}
	/// <summary>
	/// Sends the request at once; unlike the coroutines of the same name elsewhere, it returns no
	/// iterator.
	/// </summary>
	public void IGetUserData()
	{
		m_Connector.Request(
			GameGetUserDataRequest.Create(),
			this.CallbackUserData);
	}
	private void Error()
	{
		if (m_Response != null)
		{
			IntegrationTest.Fail(this.gameObject , "エラー");
		}
	}

	private void CallbackUserUpdate(bool success, ServerWebResponse response)
	{
		if (success)
		{
			// Set before the reload is requested, so IUpdateUserData can finish while user data is
			// still loading.
			m_UserDataRequestFinish = true;
			IGetUserData();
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
			// The store is cleared before the new data is written, so stale entries do not remain.
			UserDataManager.Clear();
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

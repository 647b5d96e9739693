/*
 * Holds two ship flows on one ConnectBase. ShipUpgrade runs IUpgradeThenUpdate: it sends an
 * upgrade and waits for m_UpgradeWait to clear. It then reloads user data, which ends in m_Done,
 * or sets m_Done directly. ShipCreate runs IShipCreate, which chains three requests and blocks on
 * a local flag set by each lambda callback. It creates a debug ship, reloads user data to find
 * that ship's key, then sends an upgrade for that key. isDone reports m_Done, which each entry
 * point clears first.
 */
using UnityEngine;
using System.Collections;

public class TestShipUpgradeUtil : MonoBehaviour
{
//============================================
	bool m_Done = false;
	public bool isDone { get { return m_Done; } }
	
//============================================
	private ConnectBase m_Connector = new ConnectBase();
	/// <summary>
	/// Key of the created ship found in IShipCreate and used in its final upgrade request.
	/// </summary>
	private long user_ship_id;
	private bool m_UpgradeWait = false;


//============================================	
	public void ShipUpgrade (long ship_id,int col_x , int col_y , int placement_id , int ship_level , bool user_data_update = true)
	{
		UnityEngine.Debug.Log("------UpgradeShip------");
		m_Done = false;
		StartCoroutine(IUpgradeThenUpdate (ship_id , col_x , col_y , placement_id,ship_level , user_data_update));
	}

	private IEnumerator IUpgradeThenUpdate(long ship_id, int col_x , int col_y ,int placement_id , int ship_level , bool user_data_update)
	{
		// Resumes only after IUpgradeShipData ends, either through its early return or once the
		// callback clears m_UpgradeWait.
		yield return StartCoroutine(IUpgradeShipData (ship_id , col_x , col_y , placement_id,ship_level));
		if(user_data_update)
			StartCoroutine(IGetUserData());
		else
			m_Done = true;
	}

	public IEnumerator IUpgradeShipData(long ship_id, int col_x , int col_y ,int placement_id , int ship_level)
	{
		// Ends before any request. IUpgradeThenUpdate still goes on, so with user_data_update
		// false isDone becomes true anyway.
		if (NetworkContext.commonURL == string.Empty)
		{
			Debug.LogWarning("NetworkContext.commonURL 初期化できていない");
			yield break;
		}
		m_UpgradeWait = true;
		m_Connector.Request(
			GameUpgradeUserShipRequest.Create(
				ship_id,
				col_x,
				col_y, 
				placement_id,
				ship_level),
			this.CallbackUserUpdate);
		while (m_UpgradeWait) {
			yield return null;
		}
	}


	public IEnumerator IGetUserData()
	{
		m_Connector.Request(
			GameGetUserDataRequest.Create(),
			this.CallbackUserData);

		yield break;
	}

	protected void Destroy()
	{
		if (m_Connector != null && m_Connector.IsConnecting)
		{
			m_Connector.Abort();
		}
		m_Connector = null;
		
	}

	private void CallbackUserUpdate(bool success, ServerWebResponse response)
	{
		// Cleared before the success check so the waiting loop ends on failure as well.
		m_UpgradeWait = false;
		if (success)
		{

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
			// The store is cleared first so it holds only the freshly returned data.
			UserDataManager.Clear();
			UserDataManager.SetUserData(res.user_id , res.friend_code , res.user_data,true);
			TimeManager.ServerTime = res.server_time;
			m_Done = true;
		}
		else
		{
			IntegrationTest.Fail(this.gameObject , "UserDataが取得できませんでした");
		}
	}

	public void ShipCreate (int ship_id , int ship_level)
	{
		m_Done = false;
		StartCoroutine (IShipCreate (ship_id, ship_level));
	}

	public IEnumerator IShipCreate (int ship_id , int ship_level)
	{
		// Shared with the lambdas below; each step sets it back to true before sending its
		// request.
		bool wait = true;
		
		m_Connector.Request(
			DbgDbgUserShipRequest.Create(
				ship_id.ToString (), 
				ship_level.ToString(), 
				"true", 
				"0",
				"0",
				"追加"
				),
			(bool success, ServerWebResponse response) => {
				if (!success) {
				IntegrationTest.Fail(this.gameObject , ship_id + "建造失敗");
				}
				wait = false;
			});
		
		while (wait) {
			yield return null;
		}
		
		
		wait = true;
		
		m_Connector.Request(
			GameGetUserDataRequest.Create(),
			(bool s, ServerWebResponse r) => {
				
				if (s) {
					GameGetUserDataResponse res = r as GameGetUserDataResponse;
					// Uses the SetUserData overload without user id and friend code, and does not
					// clear the store first.
					UserDataManager.SetUserData(res.user_data,true);
					
					foreach (SvShipAllData elem in res.user_data.ships) {
						// Takes the first owned ship whose ship_id matches. If none matches,
						// user_ship_id keeps its earlier value.
						if (elem.ship_id == ship_id) {
							user_ship_id = elem.key;
							break;
						}
					}
					wait = false;
				} else {
					IntegrationTest.Fail(this.gameObject , "ユーザーデータ取得失敗");
				}
			});
		
		
		while (wait) {
			yield return null;
		}
		
		
		wait = true;
		
		// Sends the key found above together with the requested level.
		m_Connector.Request(
			GameUpgradeUserShipRequest.Create(
				user_ship_id, 
				0, 
				0, 
				1, 
				ship_level),
			(bool success, ServerWebResponse response) => {
				if (!success) {
					IntegrationTest.Fail(this.gameObject , user_ship_id + "倉庫から出すのに失敗");
				}
				wait = false;
			});
		
		while (wait) {
			yield return null;
		}
		m_Done = true;
		yield break;
	}
}

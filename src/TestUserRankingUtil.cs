/*
 * Two debug ranking calls share connect_ok, exposed as isDone. AddRankingPoint adds points to a
 * user. GetRankingInfo fetches the PvP ranking into ranking_resp.
 */
using UnityEngine;

public class TestUserRankingUtil: MonoBehaviour 
{
	private bool connect_ok;
	public GameGetUserPvPRankingResponse ranking_resp;
	private ConnectBase m_Connector = new ConnectBase();

	public bool isDone
	{
		get { return this.connect_ok; }
	}

	public void AddRankingPoint (long user_id , int point){
		this.connect_ok = false;
		m_Connector.Request (
				DbgDbgUserRankingRequest.Create(user_id, point, "追加"),
				this.CallbackAddRankingPoint
				);
	}

	private void CallbackAddRankingPoint(bool success , ServerWebResponse response){
		// Only a successful addition sets the flag.
		if (success) {
			this.connect_ok = true;
		}
	}

	public void GetRankingInfo  (){
		this.connect_ok = false;
		m_Connector.Request (
			GameGetUserPvPRankingRequest.Create(0),
			this.CallbackGetRankingInfo
			);
	}
	private void CallbackGetRankingInfo(bool success , ServerWebResponse response){
		// The flag is set even on failure, and ranking_resp is then null if the response is not a
		// ranking response.
		ranking_resp = response as GameGetUserPvPRankingResponse;
		this.connect_ok = true;

	}

}

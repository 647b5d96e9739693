using UnityEngine;

/// <summary>
/// テスト用: 持っているランドマークのレベルをデバッグ要求で1つ上げ, ユーザーデータを取り直す. 終わると isDone.
/// </summary>
public class TestLandmarkUpgradeUtil : MonoBehaviour
{
	bool m_Done = false;
	public bool isDone { get { return m_Done; } }

	private ConnectBase m_Connector = new ConnectBase();

	public void UpGradeLandmark(int landmark_id)
	{
		m_Done = false;
		int level = 0;
		foreach (SvLandmarkAllData data in UserDataManager.Landmarks.Values)
		{
			if (data.landmark_id == landmark_id)
			{
				level = data.level;
			}
		}
		m_Connector.Request(
			DbgDbgUserLandmarkRequest.Create(landmark_id, level + 1, "false", "update"),
			CallbackUpgrade);
	}

	private void CallbackUpgrade(bool success, ServerWebResponse response)
	{
		if (!success)
		{
			IntegrationTest.Fail(this.gameObject, "ランドマークのレベルアップに失敗しました");
			return;
		}
		m_Connector.Request(GameGetUserDataRequest.Create(), CallbackUserData);
	}

	private void CallbackUserData(bool success, ServerWebResponse response)
	{
		if (success)
		{
			GameGetUserDataResponse res = response as GameGetUserDataResponse;
			UserDataManager.Clear();
			UserDataManager.SetUserData(res.user_id, res.friend_code, res.user_data, true);
			TimeManager.ServerTime = res.server_time;
			m_Done = true;
		}
		else
		{
			IntegrationTest.Fail(this.gameObject, "UserDataが取得できませんでした");
		}
	}
}

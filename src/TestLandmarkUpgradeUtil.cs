/*
 * Test helper that raises one owned landmark by a level through a debug request, then adds a
 * user-data refresh component; isDone becomes true only when that refresh finishes.
 */
using UnityEngine;

/// <summary>
/// テスト用: 持っているランドマークのレベルをデバッグ要求で1つ上げ, ユーザーデータを取り直す (TestUserDataUpdateUtil). 終わると isDone.
/// </summary>
public class TestLandmarkUpgradeUtil : MonoBehaviour
{
	private TestUserDataUpdateUtil m_userdata_util = null;
	public bool isDone { get { return m_userdata_util != null && m_userdata_util.isDone; } }

	private ConnectBase m_Connector = new ConnectBase();

	public void UpGradeLandmark(int landmark_id)
	{
		m_userdata_util = null;
		// Stays 0 when the landmark is not found, so the request asks for level 1; if several
		// entries match, the last one wins.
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
		m_userdata_util = gameObject.AddComponent<TestUserDataUpdateUtil>();
		m_userdata_util.IGetUserData();
	}
}

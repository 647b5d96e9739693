/*
 * Wraps Google Play Games sign-in, sign-out and achievements. m_signin caches the sign-in state
 * and is mirrored to PlayerPrefs "GPGS_SingnedIn". While signed out, achievement ids are queued in
 * "GPGS_Achievement" and reported on the next successful sign-in.
 */
using UnityEngine;

/// <summary>
/// Google Play Game Serviceで使われる処理をまとめたUtilityクラス
/// </summary>
public class GooglePlayGameServiceUtil : MonoBehaviour {

	static bool m_signin;
	/// <summary>
	/// ログインリクエスト投げる
	/// </summary>
	public static void SignIn( System.Action callback = null)
	{
		if (!m_signin)
		{
			GooglePlayGames.PlayGamesPlatform.Activate();
			Social.localUser.Authenticate((bool success) => {
				if (success)
				{
					m_signin = true;


					string achievement = PlayerPrefs.GetString("GPGS_Achievement", string.Empty);

					// Each stored id is followed by ';', so splitting leaves an empty trailing
					// entry, which is skipped.
					var achivements = achievement.Split(';');
					foreach(var a in achivements){
						if(!string.IsNullOrEmpty(a)){
							// m_signin is already true at this point, so each queued id is
							// reported rather than queued again.
							SetAchiveMent(a);
						}
					}
					PlayerPrefs.SetInt("GPGS_SingnedIn", 1);

					if (callback != null)
					{
						callback();
					}
				}
				else
				{
					// On failure the signed-out state is recorded and the callback is not invoked.
					PlayerPrefs.SetInt("GPGS_SingnedIn", 0);
					m_signin = false;
				}
			});
		}
	}

	/// <summary>
	/// サインアウトリクエスト投げる
	/// </summary>
	public static void SignOut()
	{
		if (m_signin)
		{
			((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
			PlayerPrefs.SetInt("GPGS_SingnedIn", 0);
			m_signin = false;
		}
	}

	/// <summary>
	/// 実績を解除する
	/// </summary>
	public static void SetAchiveMent(string id)
	{
		if (m_signin)
		{
			Social.ReportProgress(id, 100, null);
		}
		else
		{
			string achievement = PlayerPrefs.GetString("GPGS_Achievement", string.Empty);

			// While signed out, each id is added to the queue only once. A repeat id returns
			// without writing.
			var achivements = achievement.Split(';');
			foreach(var a in achivements){
				if(a == id)
				{
					return;
				}
			}
			achievement = achievement + id + ";";
			PlayerPrefs.SetString("GPGS_Achievement", achievement);
		}
	}


	/// <summary>
	/// 実績UI表示
	/// </summary>
	public static void ShowAchievements()
	{
		if (m_signin)
		{
			Social.ShowAchievementsUI();

		}
	}

	/// <summary>
	/// サインインをしているか
	/// </summary>
	/// <returns></returns>
	public static bool IsSignIn()
	{
		// An empty user name is treated as a lost sign-in and resets both the cached flag and the
		// stored flag.
		if (m_signin && string.IsNullOrEmpty(Social.localUser.userName))
		{
			PlayerPrefs.SetInt("GPGS_SingnedIn", 0);
			m_signin = false;
		}


		return m_signin;
	}
}

/*
 * Decides whether to show the daily info dialog. Check reads the stored do-not-show flag and
 * resets it when the server reports new info. It then opens the dialog, or marks the work done at
 * once if the flag is set. IsDone turns true only in the dialog's callback or when the dialog is
 * skipped.
 */
using UnityEngine;

public class TodayInfo
{
	static bool m_done = false;
	static bool m_no_more;

	public static bool IsDone()
	{
		return m_done;
	}

	public static void Check() 
	{
		// 「今日のお知らせ」消してないと、2週間前から表示してた。。。no_moreのキー誤植
		m_no_more = 1 == PlayerPrefs.GetInt("TODAY_INFO_NOMORE", 0);
		string date = PlayerPrefs.GetString("TODAY_INFO_TIME", "NONE");
		if(TodayInfo.NeedCheck()) 
		{
			//サーバから取得した情報に更新があったら、ダイアログを表示させる
			//キャッシュを消して、改めて取得し直す
			m_no_more = false;
			m_done = false;
			UserDataManager.SetDownUserTodayInfoFlag();
			PlayerPrefs.SetInt("TODAY_INFO_NOMORE", 0);
		}

		if(!m_done  && !m_no_more) 
		{
			InfoWindow.Open((bool no_more)=>{
				m_done = true;
				
				// 今日のお知らせ閲覧時間
				System.DateTime now = TimeUtil.Now;
				// The view time is saved only when the dialog reports back, not when it opens.
				PlayerPrefs.SetString("TODAY_INFO_TIME", now.ToString());
			}, null, false, false);
		}
		else
		{
			m_done = true;
		}
	}

	//今日のお知らせダイアログを表示させるか
	public static bool NeedCheck()
	{
		return 1 == UserDataManager.TodayInfo;
	}
}

/*
 * Shows special login bonus windows one at a time through static state. Check clears m_done and
 * decides whether a bonus is waiting. On the first call it fetches the list from the server; after
 * that it opens the next cached entry. m_done becomes true when a shown window closes or when
 * nothing is shown. Once every cached entry has been shown, NeedCheck clears the cache, so the
 * next round depends on the user's SpecialLoginBonus flag again.
 */
using UnityEngine;

public class EventLoginBonus : MonoBehaviour
{
    public static bool IsDone()
    {
        return m_done;
    }

	public static bool Check()
	{
        m_done = false;
		bool need_check = NeedCheck();
		if (need_check == true) {
			SetEventLoginBonusData();
		} 
        else
        {
            m_done = true;
		}
		return need_check;
	}
	
	public static bool NeedCheck()
	{
		bool ret = _NeedCheck();
		
		if (ret == false)
		{
			ClearPoolData();
		}
		
		return ret;
	}
	
	/// <summary>
	/// With a cached list, a bonus is waiting while m_count is below its length. For a 2-entry
	/// list, after two opens 2 &lt; 2 is false. With no cached list, the server flag decides.
	/// </summary>
	private static bool _NeedCheck()
	{
		if (s_login_bonus_data_list != null)
		{
			return (m_count < s_login_bonus_data_list.Length);
		}
		
		return (UserDataManager.SpecialLoginBonus == 1);
	}
	
	private static void ClearPoolData()
	{
		s_login_bonus_data_list = null;
		m_count = 0;
	}
	
	private static void SetEventLoginBonusData()
	{
		if (s_login_bonus_data_list == null)
		{
			m_Connector.Request(
					GameGetLoginBonusSpecialRequest.Create(), CallbackGetLoginBonus);
		}
		else
		{
            OpenWIndow();
		}
	}
	
	/// <summary>
	/// On failure nothing is stored and m_done stays false. An empty reply caches a zero-length
	/// array, so the next check sees 0 &lt; 0, reports nothing waiting and clears the cache.
	/// </summary>
	private static void CallbackGetLoginBonus(bool success, ServerWebResponse response)
	{
		if(success == true)
		{
			UserDataManager.SetDownUserSpecialLoginBonusFlag();
			
			GameGetLoginBonusSpecialResponse res = (GameGetLoginBonusSpecialResponse)response;
            if (res.bonus != null && res.bonus.Length > 0)
            {
                s_login_bonus_data_list = res.bonus;
                OpenWIndow();
            }
			else
			{
                s_login_bonus_data_list = new SvLoginBonusSpecial[0];
                m_done = true;
			}
		}
	}

    private static void OpenWIndow(){
        System.Action closed = () =>
        {
            m_done = true;
        };   
     
        EventLoginBonusWindow.Open(s_login_bonus_data_list[m_count], closed);
        // The index moves forward right after the window opens, so the next Check shows the entry
        // after it.
        m_count++;
    }

    static  SvLoginBonusSpecial[] s_login_bonus_data_list;
   	static ConnectBase m_Connector = new ConnectBase();
	static int m_count = 0;
    static System.Action dmc;
    static bool m_done = false;
}

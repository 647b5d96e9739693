/*
 * Tracks the login bonus check in static state: Check clears m_done, and when the user data flags
 * a pending bonus it requests it, logs in again if the day changed, records the open or notified
 * PVP regulation battle for later info, and opens the bonus window. m_done becomes true at once
 * when no check is needed, when no bonus was received, or when the bonus window closes, so callers
 * can poll IsDone.
 */
using System;
using UnityEngine;

public class LoginBonus
{
	private static ConnectBase m_Connector = new ConnectBase();

	private static bool m_done;

	private static int s_regulation_id_for_info;

	private static bool s_regulation_need_notice;

	public static bool IsDone()
	{
		return m_done;
	}

	public static bool Check()
	{
		m_done = false;
		bool needCheck = NeedCheck();
		if (needCheck)
		{
			// The regulation notice flag is raised before the request and lowered in the reply
			// when no regulation battle is open or notified.
			s_regulation_need_notice = true;
			m_Connector.Request(GameGetLoginBonusRequest.Create(), (bool success, ServerWebResponse resp) =>
			{
				if (success)
				{
					if (NeedLogin())
					{
						Login();
					}
					GameGetLoginBonusResponse response = (GameGetLoginBonusResponse)resp;
					UserDataManager.SetDownUserLoginBonusFlag();
					SvRegulationBattle regulationBattle = RegulationBattleUtil.GetOpenOrNotifyRegulationBattleData((int)RegulationBattleTypeDef.PVP);
					s_regulation_id_for_info = regulationBattle != null ? regulationBattle.id : 0;
					if (regulationBattle == null)
					{
						SetDownRegulationBattleNotice();
					}
					if (response.received_bonus != null && response.received_bonus.seq_no != 0)
					{
						LoginBonusWindow.Open(response.received_bonus, response.bonus_calendar, () =>
						{
							m_done = true;
						});
					}
					else
					{
						m_done = true;
					}
				}
			}, false, true, null, null);
		}
		else
		{
			m_done = true;
		}
		return needCheck;
	}

	public static bool NeedLogin()
	{
		string loginTime = PlayerPrefs.GetString("LOGIN_TIME", "NONE");
		if (loginTime != "NONE")
		{
			// Both times are shifted back five hours before taking the date, so the day changes at
			// 05:00: stored 03:00 on day D becomes D-1, while now 06:00 on D stays D, giving true.
			// A missing stored value also returns true.
			return DateTime.Parse(loginTime).AddHours(-5d).Date < TimeUtil.Now.AddHours(-5d).Date;
		}
		return true;
	}

	public static bool NeedCheck()
	{
		return UserDataManager.LoginBonus == 1;
	}

	private static void Login()
	{
		string accountId = PlayerPrefs.GetString("account_id");
		LoginUtil.LoginInfo loginInfo = new LoginUtil.LoginInfo(string.Empty, 0);
		string noahId = string.Empty;
		if (NoahHandler.Instance.enabled)
		{
			noahId = NoahUnity.Noah.Instance.GetNoahID();
			if (noahId == null)
			{
				noahId = string.Empty;
			}
		}
		m_Connector.Request(GameLoginRequest.Create(accountId, loginInfo.uuid, loginInfo.hash, "JA", loginInfo.platform, loginInfo.device, loginInfo.carrier, loginInfo.platform_id, noahId), (bool success, ServerWebResponse resp) =>
		{
			// The login time is saved in the reply whether or not the request succeeded.
			PlayerPrefs.SetString("LOGIN_TIME", DateTime.Now.ToString());
			SingletonBase<InAppPurchaseControl>.Instance.StartInitialize();
		}, false, true, null, null);
	}

	public static int GetRegulationId()
	{
		return s_regulation_id_for_info;
	}

	public static bool NeedRegulationBattleNotice()
	{
		return s_regulation_need_notice;
	}

	public static void SetDownRegulationBattleNotice()
	{
		s_regulation_need_notice = false;
	}
}

using UnityEngine;
using Xunit;

// The login bonuses as the home island has DialogInsertionManager run them on entry (its insertion
// list starts with the comeback bonus, then the daily bonus): GameGetLoginBonusSpecial and
// GameGetLoginBonus through the game-server stand-in, and the re-login of a new game day. The bonus
// windows are made from prefabs that are not here, so the replies hold no bonus to show.
[Collection("Engine")]
public class LoginBonusTests : GameServerTest
{
	public LoginBonusTests()
	{
		BaseDataManager.SetBaseData(NewBaseData());
		// The first login of the day raises both flags.
		UserData user = new UserData();
		user.param = new SvUserParam();
		user.login_bonus = 1;
		user.special_login_bonus = 1;
		UserDataManager.SetUserData(user, true);
		new GameObject("dialog_insertion").AddComponent<DialogInsertionManager>();
	}

	public override void Dispose()
	{
		PlayerPrefs.DeleteKey("LOGIN_TIME");
		PlayerPrefs.Save();
		// The daily notice flag rises with the login bonus; the notice is not the subject here.
		UserDataManager.SetDownUserTodayInfoFlag();
		InAppPurchase.Destroy();
		base.Dispose();
	}

	void EnterHome()
	{
		DialogInsertionManager.Instance.EvalInsertion(InsertionPlaceDef.AGITO, InsertionDialogType.ComebackLoginBonus, InsertionDialogType.LoginBonus);
		Assert.True(EngineHost.RunUntil(() => !DialogInsertionManager.Instance.IsAnyDialogActive && LoginBonus.IsDone(), WAIT));
	}

	[Fact]
	public void HomeEntryAsksForBothBonusesOnceAndLowersTheirFlags()
	{
		// Last login after today's 05:00 roll-over: no new login.
		PlayerPrefs.SetString("LOGIN_TIME", "2026-01-01T05:30:00");
		EnterHome();

		Assert.Equal(new[] { "game/GetLoginBonusSpecial.do", "game/GetLoginBonus.do" }, Sent());
		Assert.Equal(0, UserDataManager.SpecialLoginBonus);
		Assert.Equal(0, UserDataManager.LoginBonus);

		// The next entry finds both flags down and asks for nothing.
		EnterHome();
		Assert.Equal(2, Sent().Length);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void BonusCheckKeepsTheIdOfTheOpenRegulationBattle()
	{
		PlayerPrefs.SetString("LOGIN_TIME", "2026-01-01T05:30:00");
		BaseData data = NewBaseData();
		data.regulationBattleList[7] = new SvRegulationBattle { id = 7, battle_type = (int)RegulationBattleTypeDef.PVP, start_tm_battle = NOON - HOUR, end_tm_battle = NOON + HOUR };
		BaseDataManager.SetBaseData(data);
		EnterHome();

		Assert.True(LoginBonus.NeedRegulationBattleNotice());
		Assert.Equal(7, LoginBonus.GetRegulationId());
		Assert.Empty(m_errors);
	}

	[Fact]
	public void FirstBonusOfANewGameDayLogsInAgain()
	{
		// Last login at 04:30 today, which still belongs to the previous game day.
		PlayerPrefs.SetString("LOGIN_TIME", "2026-01-01T04:30:00");
		// The first scene's Noah and purchase managers, which the re-login uses.
		new GameObject("noah").AddComponent<NoahHandler>();
		new GameObject("in_app_purchase").AddComponent<InAppPurchaseControlJack>();
		EnterHome();

		Assert.True(EngineHost.RunUntil(() => PlayerPrefs.GetString("LOGIN_TIME") != "2026-01-01T04:30:00", WAIT));
		Assert.Equal("game/Login.do", Sent()[2]);
		Assert.Empty(m_errors);
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Which start-up insertions DialogInsertionManager queues: each joined type only when the user data
// or the login reply says it is due.
[Collection("Engine")]
public class InsertionTests : IDisposable
{
	public InsertionTests()
	{
		EngineHost.Reset();
	}

	public void Dispose()
	{
		UserDataManager.LoginDrama = 0;
		UserDataManager.SetUserCpShopOfferData(new SvUserCpShopOfferItem[0], true);
		HelpedInfo.SetBorrowedNum(-1);
		EngineHost.Reset();
	}

	[Fact]
	public void AgitoQueuesTheLoginDramaAndOffersOnlyWhenDue()
	{
		var manager = new GameObject().AddComponent<DialogInsertionManager>();
		var user = new UserData();
		user.param = new SvUserParam();
		// An offer for the agito already seen, and one for another place.
		user.offers = new[] {
			new SvUserCpShopOfferItem { uniq_id = 1, place_id = (int)InsertionPlaceDef.AGITO, confirmed = 1 },
			new SvUserCpShopOfferItem { uniq_id = 2, place_id = (int)InsertionPlaceDef.AFTER_GACHA },
		};
		UserDataManager.SetUserData(user, true);
		var types = new[] { InsertionDialogType.HelpedInfo, InsertionDialogType.CpShopOffer, InsertionDialogType.LoginDrama };

		// The helped reward is always queued: its own check ends at once when nothing was borrowed.
		Assert.Equal(new[] { InsertionDialogType.HelpedInfo }, manager.GetRequireDialog(InsertionPlaceDef.AGITO, types));
		HelpedInfo.Check();
		Assert.True(HelpedInfo.IsDone());

		// The login reply: an unseen agito offer; a login story id.
		UserDataManager.SetUserCpShopOfferData(new[] { new SvUserCpShopOfferItem { uniq_id = 3, place_id = (int)InsertionPlaceDef.AGITO } });
		UserDataManager.LoginDrama = 5;

		Assert.Equal(types, manager.GetRequireDialog(InsertionPlaceDef.AGITO, types));
	}

	[Fact]
	public void BattleRepeatPopsOnlyAfterABattleAgainstTheRegulation()
	{
		var manager = new GameObject().AddComponent<DialogInsertionManager>();
		UserDataManager.SetUserData(new UserData { param = new SvUserParam() }, true);
		GameWork.s_btl_result_data = new BtlResultData();
		var begun = new List<InsertionDialogType>();
		manager.eventBegins += (type, data) => begun.Add(type);

		// A battle within the rules: the insertion passes without a dialog.
		var legal = manager.EvalInsertion_Coroutine(InsertionPlaceDef.AFTER_NORMAL_QUEST, InsertionDialogType.BattleRepeat);
		Assert.False(legal.MoveNext());
		Assert.Empty(begun);

		// Against the rules: the dialog is asked for (its prefab is not here, so opening it stops the insertion).
		GameWork.s_btl_result_data.regulation_battle.battle_regulation_list.isIllegal = true;
		var illegal = manager.EvalInsertion_Coroutine(InsertionPlaceDef.AFTER_NORMAL_QUEST, InsertionDialogType.BattleRepeat);
		Assert.ThrowsAny<Exception>(() => illegal.MoveNext());
		Assert.Equal(new[] { InsertionDialogType.BattleRepeat }, begun);
	}
}

using System.Collections;
using System.Collections.Generic;
using Xunit;

// The shipyard's equipment rules, through the game's own classes: a ship's equipment slots as the
// server sends them, the equipment held, and when an equipment's skill works. Each test builds its
// own table rows and user data.
[Collection("Engine")]
public class ShipyardTests
{
	[Fact]
	public void EquipmentSkillWorksOnlyWhenTheShipMeetsItsConditions()
	{
		// Equipment 10 works from ship level 3; equipment 11 works only beside equipment 10.
		DataTableManager.AddData(typeof(CLShipEquipData), new Dictionary<IPrimaryKey, object> {
			{ new IdKey(10), new CLShipEquipData(10, 0, "", 100, new[] { SHIP_EQUIP_CONDITION_TYPE.LV }, new[] { 3f }) },
			{ new IdKey(11), new CLShipEquipData(11, 0, "", 101, new[] { SHIP_EQUIP_CONDITION_TYPE.EQUIP_ID }, new[] { 10f }) },
		});
		UserDataManager.SetUserData(new UserData(), true);

		// The reply to a skill set on a level 2 ship carrying 11 and 10, its third slot still
		// locked, with 4 of equipment 10 left in store.
		GameShipSkillSetResponse res = new GameShipSkillSetResponse();
		IEnumerator parse = ServerResponseParseHelper.ParseClass_GameShipSkillSetResponse(new ServerSimpleJSON(
			"{\"ships\":[{\"key\":1,\"level\":2,\"ship_id\":5,\"skill_id\":[11,10,-1]}],\"ship_skills\":[{\"id\":10,\"num\":4}]}", true).parse(), res);
		while (parse.MoveNext()) { }
		UserDataManager.SetUserShips(res.ships);
		UserDataManager.SetUserShipEquipNum(res.ship_skills);
		SvShipAllData ship = UserDataManager.Ships[1];

		Assert.Equal(new[] { 11, 10, -1 }, ship.skill_id);
		Assert.Equal(4, ShipUtil.GetShipEquipNum(10));
		Assert.Equal(0, ShipUtil.GetShipEquipNum(11));
		Assert.Null(ShipUtil.GetEquipData(ship.skill_id[2]));
		Assert.True(ShipUtil.IsActiveEquip(ShipUtil.GetEquipData(11), ship));
		Assert.False(ShipUtil.IsActiveEquip(ShipUtil.GetEquipData(10), ship));
		ship.level = 3;
		Assert.True(ShipUtil.IsActiveEquip(ShipUtil.GetEquipData(10), ship));
	}
}

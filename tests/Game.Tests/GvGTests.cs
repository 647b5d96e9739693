using System;
using System.Collections.Generic;
using Xunit;

// Which heroes and ships the guild-battle defence decks already hold (GvGUtil, on the user's GvG
// decks and the ship table), leaving out the deck being edited and, for ships, the mother ships;
// and the guild-battle screen's member tab and map camera.
[Collection("Engine")]
public class GvGTests : IDisposable
{
	const int MOTHER_SHIP_ID = 801;
	const int ARMOR_SHIP_ID = 802;

	public GvGTests()
	{
		UnityEngine.EngineHost.Reset();
		DataTableManager.AddData(typeof(ClShipData), new Dictionary<IPrimaryKey, object> {
			{ new IdKey(MOTHER_SHIP_ID), new ClShipData { ship_type = BTL_SHIP_TYPE.MOTHER } },
			{ new IdKey(ARMOR_SHIP_ID), new ClShipData { ship_type = BTL_SHIP_TYPE.ARMOR } },
		});

		UserData user = new UserData();
		user.param = new SvUserParam();
		user.ships = new[] {
			new SvShipAllData { key = 1, ship_id = MOTHER_SHIP_ID },
			new SvShipAllData { key = 2, ship_id = ARMOR_SHIP_ID },
			new SvShipAllData { key = 3, ship_id = MOTHER_SHIP_ID },
			new SvShipAllData { key = 4, ship_id = ARMOR_SHIP_ID },
		};
		// Location 10 deck 1: mother 1 with hero 101, ship 2 with hero 102;
		// location 20 deck 1: mother 3 with hero 103, ship 4 with hero 104 and an empty slot.
		user.gvg_decks = new[] {
			new SvGvGDefenseDeckListData { location_id = 10, index = 1, deck = new[] {
				new SvSortieShipData { ship_id = 1, hero_id = 101 }, new SvSortieShipData { ship_id = 2, hero_id = 102 } } },
			new SvGvGDefenseDeckListData { location_id = 20, index = 1, deck = new[] {
				new SvSortieShipData { ship_id = 3, hero_id = 103 }, new SvSortieShipData { ship_id = 4, hero_id = 104 }, null } },
		};
		UserDataManager.SetUserData(user, true);
	}

	public void Dispose()
	{
		DataTableManager.AddData(typeof(ClShipData), new Dictionary<IPrimaryKey, object>());
		UnityEngine.EngineHost.Reset();
	}

	[Fact]
	public void TheDeckBeingEditedDoesNotCountAsHoldingItsOwnHeroesAndShips()
	{
		Assert.True(GvGUtil.IsSetGvgDeckHero(102));
		Assert.False(GvGUtil.IsSetGvgDeckHero(105));
		Assert.False(GvGUtil.IsSetOtherGvgDeckHero(102, 10, 1));
		Assert.True(GvGUtil.IsSetOtherGvgDeckHero(104, 10, 1));

		Assert.Equal(new HashSet<long> { 103, 104 }, GvGUtil.OtherGvgDeckHeroIdList(10, 1));
		Assert.Equal(new HashSet<long> { 101, 102, 103, 104 }, GvGUtil.GvgDeckHeroIdList());
	}

	[Fact]
	public void MotherShipsAreNotCountedAmongTheShipsHeld()
	{
		Assert.Equal(new HashSet<long> { 2, 4 }, GvGUtil.GvgDeckShipIdList());
		Assert.Equal(new HashSet<long> { 4 }, GvGUtil.OtherGvgDeckShipIdList(10, 1));
		Assert.Equal(new HashSet<long> { 2 }, GvGUtil.OtherGvgDeckShipIdList(20, 1));
	}

	// The member tab tapped while no battle data is loaded (before the screen's data arrives or
	// during a reload) leaves the screen-wide collider off, so taps still reach the screen.
	[Fact]
	public void MemberTabWithoutBattleDataLeavesTheScreenOpenToTaps()
	{
		UnityEngine.GameObject root = new UnityEngine.GameObject("member_list");
		root.SetActive(false);
		GvGMemberList list = root.AddComponent<GvGMemberList>();
		UIEventListener tab = Child<UIEventListener>(root, "tab");
		SetField(list, "m_tab_button", tab.gameObject);
		SetField(list, "m_animation", Child<UnityEngine.Animation>(root, "animation"));
		SetField(list, "m_title", Child<UILabel>(root, "title"));
		UnityEngine.BoxCollider screen = Child<UnityEngine.BoxCollider>(root, "screen");
		SetField(list, "screenCol", screen);
		SetField(list, "screenEventListner", screen.gameObject.AddComponent<UIEventListener>());
		root.SetActive(true);

		tab.onClick(tab.gameObject);

		Assert.False(list.m_is_open);
		Assert.False(screen.enabled);
	}

	// The replay's attacker enters at the left edge of the map camera's view (a camera looking down
	// on the map, as the guild-battle map holds it).
	[Fact]
	public void MapCameraLeftEdgeLiesOnTheLeftOfItsView()
	{
		UnityEngine.GameObject go = new UnityEngine.GameObject("map_camera");
		go.SetActive(false);
		UnityEngine.Camera camera = go.AddComponent<UnityEngine.Camera>();
		camera.orthographic = true;
		go.transform.rotation = UnityEngine.Quaternion.Euler(90f, 0f, 0f);
		go.transform.position = new UnityEngine.Vector3(40f, 500f, 30f);
		GvGMapCamera map_camera = go.AddComponent<GvGMapCamera>();
		map_camera.m_root = new UnityEngine.GameObject("ui_root").AddComponent<UIRoot>();
		map_camera.m_init_camera_size = 5f;
		go.SetActive(true);
		UnityEngine.EngineHost.RunFrames(1);

		UnityEngine.Vector3 edge = camera.WorldToScreenPoint(map_camera.GetWorldPostion(UIAnchor.Side.Left));

		Assert.Equal(0f, edge.x, 3);
	}
}

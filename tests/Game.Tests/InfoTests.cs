using System.Reflection;
using UnityEngine;
using Xunit;

// Info, banners and the daily notice outside their screens: the home banner list's choice of
// banners (SimBannerList, from the master data's rotation banners) and the daily-notice insertion
// (TodayInfo). The web views and the notice window are prefabs that are not here.
[Collection("Engine")]
public class InfoTests : GameServerTest
{
	public override void Dispose()
	{
		PlayerPrefs.DeleteKey("TODAY_INFO_NOMORE");
		PlayerPrefs.Save();
		base.Dispose();
	}

	static SvRotationBanner Banner(string name, int priority, int platform = 1, long start = 0, long end = 0, int group = GameDef.BANNER_DISPLAY_GROUP_SIM_MAIN)
	{
		return new SvRotationBanner { group_id = group, banner_file_name = name, priority = priority, platform = platform, start_time = start, end_time = end };
	}

	[Fact]
	public void HomeBannerListKeepsTheBannersOfNowForThisPlatformInPriorityOrder()
	{
		BaseData data = NewBaseData();
		data.bannerList = new[] {
			Banner("sale", 3),
			Banner("event", 1, 2, NOON - HOUR, NOON + HOUR),
			Banner("guild", 3),
			Banner("ended", 0, 1, 0, NOON - HOUR),
			Banner("coming", 0, 1, NOON + HOUR),
			Banner("other_platform", 0, 3),
			Banner("map_only", 0, 1, 0, 0, GameDef.BANNER_DISPLAY_GROUP_SIM_MAIN + 1),
		};
		BaseDataManager.SetBaseData(data);
		NetworkContext.bannerAssetURL = m_server.RootURL + "assets/banner/";

		GameObject go = new GameObject("banner_list");
		go.SetActive(false);
		SimBannerList list = go.AddComponent<SimBannerList>();
		SetField(list, "m_arrow_button", Child<UIEventListener>(go, "arrow"));
		go.SetActive(true);

		SimBannerList.BannerCell[] cells = (SimBannerList.BannerCell[])typeof(SimBannerList)
			.GetField("m_cells", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list);
		// Equal priorities keep the server's order.
		Assert.Equal(new[] { "event", "sale", "guild" }, System.Array.ConvertAll(cells, c => c.m_banner.banner_file_name));
		EngineHost.RunFrames(20);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void DailyNoticeIsLeftOutWhenThePlayerOptedOutAndNothingIsNew()
	{
		// A new session with "don't show again" stored and no update from the server.
		SetStatic(typeof(TodayInfo), "m_done", false);
		UserDataManager.SetDownUserTodayInfoFlag();
		PlayerPrefs.SetInt("TODAY_INFO_NOMORE", 1);

		new GameObject("dialog_insertion").AddComponent<DialogInsertionManager>()
			.EvalInsertion(InsertionPlaceDef.AGITO, InsertionDialogType.TodaysNews);

		// Done at once, with no notice window made.
		Assert.True(TodayInfo.IsDone());
		Assert.False(DialogInsertionManager.Instance.IsAnyDialogActive);
		Assert.Equal(1, PlayerPrefs.GetInt("TODAY_INFO_NOMORE", 0));
		Assert.Empty(m_errors);
	}
}

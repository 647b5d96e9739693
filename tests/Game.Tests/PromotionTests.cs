using UnityEngine;
using Xunit;

// Cross-promotion, invite rewards and the ad network as the game handles them: the campaign page's
// share (ParadeInfoWebView, CroProHelper, CroProBehavior) and its join-state request, the invite
// reward request of AtomManagerJack with the Noah SDK answering offline, and the reward schemes
// AtomManager keeps until they are done. The native SDKs are stand-ins: CroPro answers a share
// "failed" (-1), Noah answers "offline".
[Collection("Engine")]
public class PromotionTests : GameServerTest
{
	public override void Dispose()
	{
		NetworkExceptionDialog.Disabled = false;
		base.Dispose();
	}

	[Fact]
	public void SharedCampaignAsksForTheJoinStateAndRaisesTheCollaborationBadge()
	{
		UserDataManager.SetUserData(new UserData(), true);
		UserDataManager.InvalidateBadge((int)SimuNewBadgeFlags.Collaboration);
		new GameObject("cropro").AddComponent<CroProBehavior>();
		ParadeInfoWebView page = new GameObject("parade_info").AddComponent<ParadeInfoWebView>();
		page.Init(new SvCroProCampaign { cpn = "summer", campaign_url = "cropro/summer.html" });
		EngineHost.RunFrames(1);

		// The page's share button.
		page.OnClickWebView("jack://send_shares");
		Assert.True(EngineHost.RunUntil(() => (UserDataManager.NewBadgeFlags & (int)SimuNewBadgeFlags.Collaboration) != 0, WAIT));
		Assert.Equal(new[] { "cropro/CroProJoinState.do" }, Sent());
		Assert.Equal("summer", Fields("cropro/CroProJoinState.do")["cpn"]);
		Assert.Equal("0", Fields("cropro/CroProJoinState.do")["check_trigger"]);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void InviteRewardTheServerCallsInvalidIsNotDone()
	{
		// 107011 is an ordinary error; the network error dialog (a prefab that is not here) is off.
		BaseData data = NewBaseData();
		data.resCodeList = new[] { new SvResCodeData { res = 107011, state = 0 } };
		BaseDataManager.SetBaseData(data);
		NetworkExceptionDialog.Disabled = true;
		// Noah switched on as the URL reply does; its SDK answers the connect offline, so there is
		// no Noah id.
		new GameObject("noah").AddComponent<NoahHandler>().enabled = true;
		AtomManagerJack atom = new GameObject("atom").AddComponent<AtomManagerJack>();
		EngineHost.RunFrames(2);
		Assert.True(NoahHandler.connected);

		bool? done = null;
		Assert.True(atom.AtomReward("sen-no-kaizoku.atom://invite?code=AB12", ok => done = ok));
		Assert.True(atom.IsRequestBusy());
		Assert.True(EngineHost.RunUntil(() => done != null, WAIT));

		// Not done: AtomManager keeps the scheme for a later try.
		Assert.False(done);
		Assert.Equal("sen-no-kaizoku.atom://invite?code=AB12", Fields("atom/AtomReward.do")["url_scheme"]);
		Assert.Equal("", Fields("atom/AtomReward.do")["noah_id"]);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void StoredRewardSchemesGoOneAtATimeUntilErased()
	{
		AtomManagerJack atom = new GameObject("atom").AddComponent<AtomManagerJack>();
		SharedPrefs.SetString(atom.PrefsKeyCustomScheme, "s1;;s2;s1");

		Assert.Equal("s1", atom.GetURLScheme());
		// Every copy of a done scheme goes.
		atom.EraseURLScheme("s1");
		Assert.Equal("s2", atom.GetURLScheme());
		atom.EraseURLScheme("s2");
		Assert.False(SharedPrefs.HasKey(atom.PrefsKeyCustomScheme));
		Assert.Null(atom.GetURLScheme());
	}
}

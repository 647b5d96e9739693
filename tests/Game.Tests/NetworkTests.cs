/*
 * Each test sends a real HTTP request to a local ReplyServer. The server records the request's
 * path and query and answers with whatever m_reply holds, so a test sets m_reply first. It then
 * calls ConnectBase.Request and pumps engine frames until the callback runs.
 */
using System;
using UnityEngine;
using Xunit;

// A request through ConnectBase, the facade, the SIM access manager and control, over HTTP to a
// small server on 127.0.0.1 that answers with the test's own reply text.
[Collection("Engine")]
public class NetworkTests : IDisposable
{
	ReplyServer m_listener;
	/// <summary>
	/// The handler reads this when the request arrives, so it must be set before Request is called.
	/// </summary>
	string m_reply;
	string m_path;
	string m_query;

	public NetworkTests()
	{
		EngineHost.Reset();
		ClearAccessManagerSlots();

		m_listener = new ReplyServer(request =>
		{
			m_path = request.Url.AbsolutePath;
			m_query = request.Url.Query.TrimStart('?');
			return m_reply;
		});
		// Request URLs are built on this root, so the paths asserted below start with /socialsv/.
		NetworkContext.commonURL = m_listener.RootURL + "socialsv/";

		new GameObject("network").AddComponent<ServerWebAccessInitializer>();
		// Two frames let the initializer build the access objects before a test sends anything.
		EngineHost.RunFrames(2);
	}

	public void Dispose()
	{
		m_listener.Dispose();
		EngineHost.Reset();
	}

	[Fact]
	public void ReceivePresentGoesOutEncodedAndItsReplyFillsResponseAndUserData()
	{
		m_reply = "{\"res\":0,\"presents\":[{\"user_present_id\":77,\"title\":\"Gift\"}],\"is_delete\":1,"
			+ "\"user_data\":{\"param\":{\"name\":\"Captain\",\"gold\":1234}}}";
		ServerWebResponse got = null;
		bool? ok = null;
		// The arguments give the form below: each category goes as its own category field, in
		// array order, and _tm_ comes last.
		new ConnectBase().Request(GameReceivePresentRequest.Create(0, 1, new[] { 6, 41 }, 1),
			(success, res) => { ok = success; got = res; }, false, false);

		Assert.True(EngineHost.RunUntil(() => ok != null, 3000));
		Assert.Equal("/socialsv/game/ReceivePresent.do", m_path);
		Assert.StartsWith("param=", m_query);
		string param = m_query.Substring("param=".Length);
		// The query carries the whole form, encrypted, in one param value. Re-encrypting the
		// decrypted form must reproduce that value.
		string form = GameServerStub.Server.Decrypt(param);
		Assert.StartsWith("user_present_id=0&is_delete=1&category=6&category=41&is_exclude=1&_tm_=", form);
		Assert.Equal(ServerParamsUtil.Encrypt(form, true), param);

		Assert.True(ok);
		GameReceivePresentResponse response = Assert.IsType<GameReceivePresentResponse>(got);
		Assert.Equal(77L, response.presents[0].user_present_id);
		Assert.Equal("Gift", response.presents[0].title);
		Assert.Equal(1, response.is_delete);
		// The reply's user_data reaches UserDataManager through the request itself.
		Assert.Equal("Captain", UserDataManager.Param.name);
		Assert.Equal(1234, UserDataManager.Param.gold);
	}

	[Fact]
	public void MalformedReplyEndsInTheErrorHandlerAndTheManagerGoesOn()
	{
		m_reply = "<html>502 Bad Gateway</html>";
		ServerWebResponse handled = null;
		ServerWebResponse got = null;
		bool? ok = null;
		new ConnectBase().Request(GameGetUserPresentRequest.Create(),
			(success, res) => { ok = success; got = res; }, false, false,
			res => { handled = res; return true; });

		Assert.True(EngineHost.RunUntil(() => ok != null, 3000));
		Assert.False(ok);
		// The error handler and the callback receive the same response object.
		Assert.Same(handled, got);
		Assert.IsType<JSONFormatException>(got.exception);
		Assert.False(ServerWebAccessManager.Instance(SERVER_TYPE.SIM).IsConnecting);
	}

	[Fact]
	public void ReplyThatFailsToParseEndsInTheErrorHandler()
	{
		// A list field sent as a string: its parse throws, which the response records.
		m_reply = "{\"res\":0,\"presents\":\"none\"}";
		ServerWebResponse got = null;
		bool? ok = null;
		new ConnectBase().Request(GameGetUserPresentRequest.Create(),
			(success, res) => { ok = success; got = res; }, false, false, res => true);

		Assert.True(EngineHost.RunUntil(() => ok != null, 3000));
		Assert.False(ok);
		// Here the JSON reads but the field parse fails, so InvalidCastException is recorded
		// rather than JSONFormatException.
		Assert.IsType<InvalidCastException>(got.exception);
	}

	[Fact]
	public void AccessObjectsDestroyedAndSetUpAgainServeTheNextRequest()
	{
		// Unity destroys at the end of the frame, so one frame passes before a second initializer
		// rebuilds the objects.
		UnityEngine.Object.Destroy(GameObject.Find("webaccess_facade"));
		EngineHost.RunFrames(1);
		new GameObject("network").AddComponent<ServerWebAccessInitializer>();
		EngineHost.RunFrames(2);

		m_reply = "{\"res\":0}";
		bool? ok = null;
		new ConnectBase().Request(GameGetUserPresentRequest.Create(), (success, res) => { ok = success; }, false, false);

		Assert.True(EngineHost.RunUntil(() => ok != null, 3000));
		Assert.True(ok);
	}
}

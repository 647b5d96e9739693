using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The gem shop's purchase path: IapPurchaseFacade, InAppPurchaseControl(Jack), the game server (a
// small server on 127.0.0.1 answering with the test's replies) and the billing stand-in, which
// never takes a payment.
[Collection("Engine")]
public class ShopTests : IDisposable
{
	HttpListener m_listener;
	readonly Dictionary<string, string> m_replies = new Dictionary<string, string>();
	readonly List<string> m_paths = new List<string>();
	// Errors and exceptions the engine loop logs; the test passes only with none.
	readonly List<string> m_errors = new List<string>();

	public ShopTests()
	{
		EngineHost.Reset();
		Application.logMessageReceived += OnLog;
		foreach (Type t in new[] { typeof(ServerWebAccessManager), typeof(ServerWebAccessControl) })
			((IDictionary)t.GetField("instanceDic", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();

		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		m_listener = new HttpListener();
		m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		m_listener.Start();
		Task.Run(Serve);
		NetworkContext.commonURL = "http://127.0.0.1:" + port + "/socialsv/";

		UserData user = new UserData();
		user.param = new SvUserParam();
		user.cp = new SvUserCP { cp_buy = 0, cp_free = 20, cp_total = 20 };
		UserDataManager.SetUserData(user, true);

		new GameObject("network").AddComponent<ServerWebAccessInitializer>();
		new GameObject("in_app_purchase").AddComponent<InAppPurchaseControlJack>();
		EngineHost.RunFrames(2);
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		m_listener.Close();
		InAppPurchase.Destroy();
		EngineHost.Reset();
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Error || type == LogType.Exception) m_errors.Add(condition);
	}

	async Task Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = await m_listener.GetContextAsync(); }
			catch (Exception) { return; }
			string path = context.Request.Url.AbsolutePath;
			lock (m_paths) m_paths.Add(path);
			string reply;
			if (!m_replies.TryGetValue(path, out reply)) reply = "{\"res\":999}";
			byte[] body = Encoding.UTF8.GetBytes(reply);
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	[Fact]
	public void GemPurchaseEndsUnpaidAndNothingIsCredited()
	{
		m_replies["/socialsv/google/StartIapPurchaseGoogle.do"] =
			"{\"res\":0,\"need_parental_confirm\":0,\"item_id\":\"gem_100\",\"uniq_id\":\"tx-1\"}";
		// Would credit 100 gems, had a paid receipt been sent.
		m_replies["/socialsv/google/CompleteIapPurchaseGoogle.do"] =
			"{\"res\":0,\"cp\":100,\"user_data\":{\"cp\":{\"cp_buy\":100,\"cp_free\":20,\"cp_total\":120}}}";

		bool? bought = null;
		new IapPurchaseFacade("gem_100", ok => bought = ok);
		// One purchase at a time: a second one is not started while the first waits.
		Assert.False(InAppPurchaseControl.Instance.SelectProduct("gem_200", -1));

		Assert.True(EngineHost.RunUntil(() => bought != null, 200000));
		Assert.False(bought);
		EngineHost.RunFrames(5);
		Assert.Equal(new[] { "/socialsv/google/StartIapPurchaseGoogle.do" }, m_paths.ToArray());
		Assert.Equal(20, UserDataManager.Cp.cp_total);
		Assert.False(InAppPurchaseControl.Instance.IsWaitingForPurchase());
		Assert.Empty(m_errors);
	}
}

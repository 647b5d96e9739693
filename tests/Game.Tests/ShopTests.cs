using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The gem shop's purchase path: IapPurchaseFacade, InAppPurchaseControl(Jack), the game server (a
// small server on 127.0.0.1 answering with the test's replies) and the billing stand-in, which
// never takes a payment.
[Collection("Engine")]
public class ShopTests : IDisposable
{
	ReplyServer m_listener;
	readonly Dictionary<string, string> m_replies = new Dictionary<string, string>();
	readonly List<string> m_paths = new List<string>();
	// Errors and exceptions the engine loop logs; the test passes only with none.
	readonly ErrorLog m_errors = new ErrorLog();

	public ShopTests()
	{
		EngineHost.Reset();
		m_errors.Watch();
		ClearAccessManagerSlots();

		m_listener = new ReplyServer(Reply);
		NetworkContext.commonURL = m_listener.RootURL + "socialsv/";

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
		m_errors.Dispose();
		m_listener.Dispose();
		InAppPurchase.Destroy();
		EngineHost.Reset();
	}

	string Reply(System.Net.HttpListenerRequest request)
	{
		string path = request.Url.AbsolutePath;
		lock (m_paths) m_paths.Add(path);
		string reply;
		if (!m_replies.TryGetValue(path, out reply)) reply = "{\"res\":999}";
		return reply;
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

	[Fact]
	public void AgeWindowLeftWithABlankYearDeniesThePurchaseAndSendsNoAge()
	{
		// The purchase limit by age: the server refuses the start until the player registers a birth date.
		m_replies["/socialsv/google/StartIapPurchaseGoogle.do"] = "{\"res\":50208}";
		SetStatic(typeof(UIManager), "m_Root", new GameObject("ui_root").AddComponent<UIRoot>());
		try
		{
			// The age window's prefab: frame, the two fields and the button.
			GameObject holder = new GameObject("packed");
			holder.SetActive(false);
			GameObject root = new GameObject("redist_age_window");
			root.transform.parent = holder.transform;
			WindowFrame(root);
			RedistAgeWindow content = root.AddComponent<RedistAgeWindow>();
			SetField(content, "m_input_year", Child<UIInput>(root, "year"));
			SetField(content, "m_input_month", Child<UIInput>(root, "month"));
			SetField(content, "m_button", Child<UIEventListener>(root, "button"));
			Resources.Packed["Prefabs/Interfaces/Common/redist_age_window"] = root;

			new IapPurchaseFacade("gem_100", ok => { });
			RedistAgeWindow window = null;
			Assert.True(EngineHost.RunUntil(() => (window = UnityEngine.Object.FindObjectOfType<RedistAgeWindow>()) != null, 200000));

			// The player clears the year and presses the button.
			window.transform.Find("year").GetComponent<UIInput>().value = string.Empty;
			UIEventListener button = window.transform.Find("button").GetComponent<UIEventListener>();
			button.onClick(button.gameObject);

			// No birth date goes to the server (an accepted age would be sent at once).
			Assert.False(EngineHost.RunUntil(() => m_paths.Count > 1, 2000));
			Assert.Equal(new[] { "/socialsv/google/StartIapPurchaseGoogle.do" }, m_paths.ToArray());
			Assert.False(InAppPurchaseControl.Instance.IsWaitingForPurchase());
			Assert.Empty(m_errors);
		}
		finally
		{
			SetStatic(typeof(UIManager), "m_Root", null);
		}
	}
}

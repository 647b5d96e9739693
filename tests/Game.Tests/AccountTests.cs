using System;
using UnityEngine;
using Xunit;

// Moving an account to this device: the transfer form (DataTransferWindow, built as its prefab
// would hold it) sends the account id and the MD5 of the password through ConnectBase to the
// game-server stand-in; a transfer that went through leaves only the new account in the saved data
// and restarts the download on the start's root objects.
[Collection("Engine")]
public class AccountTests : IDisposable
{
	readonly GameServerStub.Server m_server = new GameServerStub.Server();
	UIInput m_account_id;
	UIInput m_password;
	UIEventListener m_ok;
	bool? m_accepted;
	readonly ErrorLog m_errors = new ErrorLog();

	public AccountTests()
	{
		EngineHost.Reset();
		ClearAccessManagerSlots();
		// The transfer requests turn "http:" into "https:"; the stand-in speaks plain HTTP, so its
		// scheme is written in capitals, which that rewrite leaves alone.
		NetworkContext.commonURL = m_server.Start(0).Replace("http:", "HTTP:");
		// The start's root objects (UIManager logs that its ui_root prefab is not here before the
		// log is watched).
		GameRoot.Create();
		m_errors.Watch();
		EngineHost.RunFrames(2);

		GameObject root = new GameObject("transfer_window");
		root.SetActive(false);
		WindowBase window = WindowFrame(root);
		DataTransferWindow form = root.AddComponent<DataTransferWindow>();
		SetField(form, "m_account_id", m_account_id = Child<UIInput>(root, "account_id"));
		SetField(form, "m_password", m_password = Child<UIInput>(root, "password"));
		SetField(form, "m_back_button", Child<UIEventListener>(root, "back"));
		SetField(form, "m_ok_button", m_ok = Child<UIEventListener>(root, "ok"));
		m_ok.gameObject.AddComponent<UIButton>();
		root.SetActive(true);
		form.SetWindow(window);
		form.m_closed_delegate += accepted => m_accepted = accepted;
		form.Open();
	}

	public void Dispose()
	{
		m_errors.Dispose();
		m_server.Stop();
		PlayerPrefs.DeleteAll();
		EngineHost.Reset();
	}

	[Fact]
	public void TransferSendsThePasswordHashAndKeepsOnlyTheNewAccount()
	{
		PlayerPrefs.SetString("account_uuid", "device-1");
		PlayerPrefs.SetString("account_hash", "old-hash");
		PlayerPrefs.SetInt("UNITY5_READY", 1);
		PlayerPrefs.SetInt("OPTION_BGM", 3);
		m_account_id.value = "A12345";
		m_password.value = "123456";
		m_ok.onClick(m_ok.gameObject);

		Assert.True(EngineHost.RunUntil(() => m_accepted != null, 3000));
		const string MD5_OF_123456 = "E10ADC3949BA59ABBE56E057F20F883E";
		GameServerStub.Server.Request sent = Assert.Single(m_server.Requests);
		Assert.Equal("common/AccountTransfer.do", sent.Path);
		Assert.Equal("A12345", sent.Fields["account_id"]);
		Assert.Equal(MD5_OF_123456, sent.Fields["password"]);
		// The old hash is dropped first, so the device's uuid goes with the request.
		Assert.Equal("device-1", sent.Fields["uuid"]);
		Assert.Equal("2", sent.Fields["platform_type"]);

		Assert.True(m_accepted);
		Assert.Equal("A12345", PlayerPrefs.GetString("account_id"));
		Assert.Equal(MD5_OF_123456, PlayerPrefs.GetString("account_hash"));
		Assert.Equal(1, PlayerPrefs.GetInt("UNITY5_READY"));
		Assert.False(PlayerPrefs.HasKey("OPTION_BGM"));
		// The download restart that follows clears the Loading and Fade covers.
		Assert.Empty(m_errors);
		Assert.False(Loading.Instance.m_Collider.enabled);
	}

	[Fact]
	public void TransferNeedsAnIdAndAPasswordOfSixCharacters()
	{
		UIButton ok = m_ok.GetComponent<UIButton>();
		Assert.False(ok.isEnabled);
		m_account_id.value = "A12345";
		m_password.value = "12345";
		Assert.False(ok.isEnabled);
		m_password.value = "123456";
		Assert.True(ok.isEnabled);
		m_account_id.value = "";
		Assert.False(ok.isEnabled);
	}
}

using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// TutorialManager as BootMain and SceneManager drive it. The scene prefabs are not here, so a
// requested scene never loads and the test reports it loaded (SceneChanged) itself. The phases'
// canned server answers are read from downloaded JSON, which the asset bundles here do not hold.
[Collection("Engine")]
public class TutorialTests : IDisposable
{
	HttpListener m_listener;
	string m_path;

	public TutorialTests()
	{
		EngineHost.Reset();
		BootMain.IsDone = false;
		new GameObject("tutorial").AddComponent<TutorialManager>();
		TutorialManager.Instance.ForceSuspendTutorial();
	}

	public void Dispose()
	{
		if (m_listener != null) m_listener.Close();
		EngineHost.Reset();
	}

	async Task Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = await m_listener.GetContextAsync(); }
			catch (Exception) { return; }
			m_path = context.Request.Url.AbsolutePath;
			byte[] body = Encoding.UTF8.GetBytes("{\"res\":0}");
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	void StartServer()
	{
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
		new GameObject("network").AddComponent<ServerWebAccessInitializer>();
		EngineHost.RunFrames(2);
	}

	[Fact]
	public void IngameProgressBitsDecideWhatIsDoneAndNotIssuedAgain()
	{
		TutorialManager.SetProgress_Ingame((1L << (int)TutorialIngameDef.SIM_Chat) | (1L << (int)TutorialIngameDef.LEAGUE));

		Assert.True(TutorialManager.IsIngameTutorialDone(TutorialIngameDef.SIM_Chat));
		Assert.True(TutorialManager.IsIngameTutorialDone(TutorialIngameDef.LEAGUE));
		Assert.False(TutorialManager.IsIngameTutorialDone(TutorialIngameDef.SIM_Scout));
		Assert.False(TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_Chat, TutorialIngameDef.LEAGUE));
		Assert.False(TutorialManager.IsTutorial);
	}

	[Fact]
	public void IntroFromTheBootDownloadReportsItsStepAndGoesOnToTheSummary()
	{
		StartServer();
		// Inactive once awake: the summary's drama is only named, not loaded (no asset bundles here).
		GameObject drama = new GameObject("drama");
		drama.AddComponent<DramaDataManager>();
		drama.SetActive(false);

		// intro_progress 14 (WaitDownload) starts at once, in the "boot" scene.
		TutorialManager.BeginTutorial_Intro((int)TutorialIntroDef.WaitDownload, null);
		TutorialManager.SceneChanged("boot");
		Assert.True(TutorialManager.IsIntroTutorialPlaying(TutorialIntroDef.WaitDownload));
		Assert.False(TutorialManager.IsIntroDone);

		// The step is reported to the server (the running phase does not answer it itself).
		BootMain.IsDone = true;
		Assert.True(EngineHost.RunUntil(() => m_path != null && !ServerWebAccessManager.Instance(SERVER_TYPE.SIM).IsConnecting, 200000));
		Assert.Equal("/socialsv/game/NotifyTutorialPhase.do", m_path);
		Assert.False(TutorialManager.IsIntroTutorialPlaying(TutorialIntroDef.WaitDownload));

		TutorialManager.SceneChanged("map");
		Assert.True(TutorialManager.IsIntroTutorialPlaying(TutorialIntroDef.GameSummary));
	}
}

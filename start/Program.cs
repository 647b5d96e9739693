// The host's part: it points the game at the game-server stand-in (started here unless
// GAME_SERVER_URL names one), creates the first scene's root objects and the boot scene, and runs
// frames on the engine stand-in, printing the log. Usage: dotnet run --project start -- [frames]
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 30;
		GameServerStub.Server server = null;
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
		{
			server = new GameServerStub.Server();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Start());
		}
		Debug.Log("game server: " + NetworkContext.rootURL);

		GameRoot.Create();
		GameRoot.Boot();
		EngineHost.RunFrames(frames);

		Debug.Log("ran " + Time.frameCount + " frames");
		if (server != null) server.Stop();
		return 0;
	}
}

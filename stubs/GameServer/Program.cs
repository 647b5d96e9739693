// Stand-in for the game server: starts it on 127.0.0.1 (port from the first argument, or a free one),
// prints its root URL and waits.
using System;
using System.Threading;

namespace GameServerStub
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Server server = new Server();
			Console.WriteLine(server.Start(args.Length > 0 ? int.Parse(args[0]) : 0));
			Thread.Sleep(Timeout.Infinite);
		}
	}
}

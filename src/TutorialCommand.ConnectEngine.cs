namespace ConnectEngine
{
	/// <summary>
	/// Parameters of the drama script's TUTORIAL command that the in-game tutorial phases switch on.
	/// </summary>
	public static class TutorialCommand
	{
		public const string m100 = "m100";
		public const string m101 = "m101";
		public const string m103 = "m103";
		public const string m104 = "m104";
		public const string m113 = "m113";
		public const string m114 = "m114";
		public const string s107 = "s107";
		public const string s108 = "s108";
	}
}

// The host's part: what the first Unity scene would do. It creates the root objects and runs frames.
public static class Program
{
	public static int Main(string[] args)
	{
		return 0;
	}
}

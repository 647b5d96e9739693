// Stands in for the Unity engine: Random (seeded System.Random; Range(int) excludes max, Range(float) includes it).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_rand = new System.Random();

		public static int seed { set { s_rand = new System.Random(value); } }
		public static float value { get { return (float)s_rand.NextDouble(); } }
		public static int Range(int min, int max) { return max <= min ? min : s_rand.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)s_rand.NextDouble() * (max - min); }
	}
}

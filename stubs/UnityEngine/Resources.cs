// Stands in for the Unity engine: Resources. The engine's packed assets (prefabs, scenes) are not
// written, so a load finds nothing and returns null, as Unity does for a missing path.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return null; }
		public static Object Load(string path, Type systemTypeInstance) { return null; }
		public static T Load<T>(string path) where T : Object { return null; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}

// Stands in for the Unity engine: Resources. The engine's packed assets (prefabs, scenes) are not
// written, so a load finds nothing and returns null, as Unity does for a missing path; only what the
// host puts in Packed (a test's prefab, built as the asset would hold it) is found, by its path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		public static readonly Dictionary<string, Object> Packed = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) { Object asset; Packed.TryGetValue(path, out asset); return systemTypeInstance.IsInstanceOfType(asset) ? asset : null; }
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}

// Stands in for the Unity engine: Social (the default platform signs nobody in; a plug-in may set
// Social.Active) and JsonUtility (System.Text.Json over public fields, objects made without a constructor as in Unity).
using System;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class NoPlatform : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser { get { return this; } }
			public string userName { get { return ""; } }
			public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
			public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
			public void ShowAchievementsUI() { }
		}

		public static ISocialPlatform Active { get; set; } = new NoPlatform();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}

	public static class JsonUtility
	{
		static JsonSerializerOptions Options(bool pretty)
		{
			var resolver = new DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(ti =>
			{
				if (ti.Kind == JsonTypeInfoKind.Object && !ti.Type.IsValueType) ti.CreateObject = () => RuntimeHelpers.GetUninitializedObject(ti.Type);
			});
			// Public properties are serialized too, and private fields marked for Unity
			// serialization are not, unlike Unity's JsonUtility, which works on fields only.
			return new JsonSerializerOptions { IncludeFields = true, WriteIndented = pretty, TypeInfoResolver = resolver };
		}
		public static string ToJson(object obj, bool prettyPrint) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), Options(prettyPrint)); }
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, Options(false)); }
	}
}

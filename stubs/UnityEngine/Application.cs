// Stands in for the Unity engine: Application, Screen, SleepTimeout, SystemInfo, QualitySettings, Input
// (KeyCode, Touch) and the platform enums.
// The platform reported is the desktop player (WindowsPlayer), the one desktop build the game's
// path code (ABD) fully handles; data paths live under GAME_DATA_PATH or the system temp folder.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11
	}

	public enum SystemLanguage { English = 10, Japanese = 22, Unknown = 42 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void RaiseLog(string condition, string stackTrace, LogType type) { if (EngineHost.OnLoopThread) logMessageReceived?.Invoke(condition, stackTrace, type); }

		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage
		{
			get
			{
				// Only Japanese and English are told apart here; any other UI language gives
				// Unknown, unlike Unity, which names many more languages.
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "ja": return SystemLanguage.Japanese;
					case "en": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		// ---- paths
		static string Root
		{
			get
			{
				var env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				return string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "game-data") : env;
			}
		}
		static string Dir(string sub) { var p = Path.Combine(Root, sub); Directory.CreateDirectory(p); return p; }
		public static string persistentDataPath { get { return Dir("persistent"); } }
		public static string temporaryCachePath { get { return Dir("cache"); } }
		public static string dataPath { get { return Dir("data"); } }

		/// <summary>
		/// Only logs the URL, unlike Unity, which opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		/// <summary>
		/// Only logs, and the program goes on running, unlike the Unity player, which closes.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }

		// ---- levels: the engine scenes are not written, so none can be loaded (as Unity does for a scene not in the build)
		public static void LoadLevel(string name) { NoLevel(name); }
		public static void LoadLevelAdditive(string name) { NoLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { NoLevel(name); return null; }
		public static AsyncOperation LoadLevelAsync(int index) { NoLevel(index.ToString()); return null; }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { NoLevel(name); return null; }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { NoLevel(index.ToString()); return null; }
		static void NoLevel(string name) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed in this stub, unlike Unity, which reports the current screen or window
		/// in pixels.
		/// </summary>
		public static int width { get; } = 1280;
		public static int height { get; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string deviceModel { get { return "PC"; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	// No pointer or touch device: nothing is pressed.
	public static class Input
	{
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
	}

	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
	}
}

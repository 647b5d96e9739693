// Stands in for the Unity engine: Debug (log to the console; Application.logMessageReceived sees the lines
// logged on the loop's thread, as Unity's main thread).
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }
		/// <summary>
		/// Does nothing here; Unity's Debug.Break pauses the editor.
		/// </summary>
		public static void Break() { }
		/// <summary>
		/// Draws nothing here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		static void Write(LogType type, object message, string stack = null)
		{
			string text = message == null ? "Null" : message.ToString();
			var line = type == LogType.Log ? text : (type == LogType.Exception ? "Exception: " : type + ": ") + text;
			if (type == LogType.Log || type == LogType.Warning) Console.Out.WriteLine(line); else Console.Error.WriteLine(line + (stack != null ? "\n" + stack : ""));
			Application.RaiseLog(text, stack ?? "", type);
		}
	}
}

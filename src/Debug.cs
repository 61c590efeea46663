using System;

/// <summary>
/// The game's own log front: every message is a format string with its values, written through
/// the engine's log. Being global, it hides UnityEngine.Debug in every game file.
/// </summary>
public static class Debug
{
	static string format(object message, object[] args)
	{
		string text = message != null ? message.ToString() : "Null";
		if (args == null || args.Length == 0) return text;
		try {
			return string.Format(text, args);
		} catch (FormatException) {
			return text + " " + string.Join(", ", Array.ConvertAll(args, c => c != null ? c.ToString() : "null"));
		}
	}

	public static void Log(object message, params object[] args)
	{
		UnityEngine.Debug.Log(format(message, args));
	}

	public static void LogWarning(object message, params object[] args)
	{
		UnityEngine.Debug.LogWarning(format(message, args));
	}

	public static void LogError(object message, params object[] args)
	{
		UnityEngine.Debug.LogError(format(message, args));
	}

	public static void LogErrorFormat(string format, params object[] args)
	{
		LogError(format, args);
	}

	public static void Assert(bool condition, string message)
	{
		if (!condition) LogError("Assert: " + message);
	}
}

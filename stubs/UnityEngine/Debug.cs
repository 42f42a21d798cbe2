// Part of the stand-in for the Unity engine: Debug, logging to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message ?? "Null");
		public static void LogError(object message) => Console.WriteLine(message);
		public static void LogException(Exception exception) => Console.WriteLine($"{exception.GetType().Name}: {exception.Message}\n{exception.StackTrace}");
	}
}

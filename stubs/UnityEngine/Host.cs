// Part of the stand-in for the Unity engine: the host's own entry (not Unity API). The program or a
// test drives the engine from here: frames, scenes, prefabs, input, reset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		// One frame of simulated time.
		public const float FrameTime = 0.02f;

		// Supplies Resources.Load's GameObjects (null where there is none). What it creates are
		// assets: outside the scene, no lifecycle, kept across scene loads.
		public static Func<string, GameObject> PrefabProvider;

		// Exceptions thrown inside lifecycle methods, coroutines or SendMessage.
		public static List<Exception> Errors { get; } = new List<Exception>();

		public static void RegisterScene(int index, Action build) => Engine.scenes[index] = build;

		public static void LoadScene(int index) => Engine.LoadScene(index);

		public static void Step() => Engine.Step();

		// Frames of FrameTime (unscaled) until that much unscaled time has passed.
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++) Step();
		}

		public static void SetKey(KeyCode key, bool held) => Input.SetKey(key, held);
		public static void SetMouse(Vector3 position, bool held) => Input.SetMouse(position, held);
		public static void SetTouches(params Touch[] touches) => Input.SetTouches(touches);
		public static void SetAcceleration(Vector3 a) => Input.SetAcceleration(a);

		public static void Quit() => Engine.Quit();

		// For tests: every object is forgotten (no messages are sent), time and input start over, a
		// pending scene load is dropped and PlayerPrefs are read from their folder again. Registered
		// scenes and the prefab provider stay.
		public static void Reset()
		{
			Engine.Reset();
			Resources.Reset();
			Time.Reset();
			Input.Reset();
			Application.Reset();
			PlayerPrefs.DropCache();
			Errors.Clear();
		}
	}
}

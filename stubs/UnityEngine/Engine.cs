// Part of the stand-in for the Unity engine: the engine's inner workings. It keeps the objects of
// the scene, calls the scripts' messages by reflection, runs frames, destroys objects and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		static readonly List<GameObject> sceneObjects = new List<GameObject>();  // creation order
		static readonly List<GameObject> assets = new List<GameObject>();
		static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
		internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

		static int assetDepth;   // > 0 while the host's prefab provider runs
		static int buildDepth;   // > 0 while a scene builder runs
		static int pendingScene = -1;
		internal static bool inFrame;

		internal static bool MakingAssets => assetDepth > 0;

		internal static void Register(GameObject go)
		{
			if (go.isAsset) assets.Add(go);
			else sceneObjects.Add(go);
		}

		internal static List<GameObject> SceneObjects() => sceneObjects.FindAll(go => !go.destroyed);

		internal static IEnumerable<T> FindObjects<T>() where T : Object
		{
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (go is T g) yield return g;
				foreach (Component c in go.components.ToArray())
					if (c is T t && !c.destroyed) yield return t;
			}
		}

		// Runs fn while every object created is an asset of the host's prefab provider.
		internal static T AsAssets<T>(Func<T> fn)
		{
			assetDepth++;
			try { return fn(); }
			finally { assetDepth--; }
		}

		// --- Messages ---

		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags AnyInstance = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

		// A parameterless method of a script by name, public or not, declared in the script's own classes.
		static MethodInfo FindMethod(Type type, string name)
		{
			if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = Array.Find(t.GetMethods(AnyInstance), m => m.Name == name && m.GetParameters().Length == 0);
				if (found != null) break;
			}
			messages[(type, name)] = found;
			return found;
		}

		// A method for SendMessage: one parameter that takes the value, else none.
		internal static MethodInfo FindMessage(Type type, string name, object value)
		{
			MethodInfo none = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(AnyInstance))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
					if (ps.Length == 0 && none == null) none = m;
				}
			return none;
		}

		internal static void Invoke(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m != null) Call(mb, m, null);
		}

		// Calls a script method; an exception is logged and recorded and the frame goes on.
		// A message written as a coroutine (IEnumerator) is started as one.
		internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (result is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (Exception e)
			{
				ReportError(e);
			}
		}

		internal static void ReportError(Exception e)
		{
			Host.Errors.Add(e);
			Debug.LogException(e);
		}

		// --- Activation: Awake, OnEnable, OnDisable ---

		// Brings one script in line with its object's state: Awake once its object is active,
		// OnEnable / OnDisable as "active and enabled" changes. Nothing happens for assets and
		// while a scene is being built (the build's end does it).
		internal static void Refresh(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.owner == null || mb.owner.isAsset || mb.destroyed || buildDepth > 0) return;
			if (!mb.awoken && mb.owner.activeInHierarchy)
			{
				mb.awoken = true;
				Invoke(mb, "Awake");
			}
			if (mb.destroyed || !mb.awoken) return;
			bool wanted = mb.enabledFlag && mb.owner.activeInHierarchy;
			if (wanted && !mb.live)
			{
				mb.live = true;
				Invoke(mb, "OnEnable");
			}
			else if (!wanted && mb.live)
			{
				mb.live = false;
				Invoke(mb, "OnDisable");
			}
		}

		// The same for an object and everything below it; a deactivated object's coroutines stop.
		internal static void RefreshTree(GameObject go)
		{
			if (go == null || go.isAsset || buildDepth > 0) return;
			if (!go.activeInHierarchy) Coroutines.StopAllOn(go);
			foreach (Component c in go.components.ToArray()) Refresh(c);
			foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
		}

		// --- Frames ---

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components)
					if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		static void CallStarts()
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.live && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					Invoke(mb, "Start");
				}
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.live && mb.started && !mb.destroyed) Invoke(mb, message);
		}

		internal static void Step()
		{
			if (inFrame) throw new InvalidOperationException("A frame is already running.");
			inFrame = true;
			try
			{
				Time.BeginFrame();
				CallStarts();
				while (Time.TakeFixedStep()) CallAll("FixedUpdate");
				Time.EndFixedSteps();
				CallStarts();
				CallAll("Update");
				Coroutines.Resume();
				DestroyDue();
				Input.EndFrame();
			}
			finally
			{
				inFrame = false;
			}
			if (pendingScene >= 0) LoadScene(pendingScene);
		}

		// --- Destroy ---

		internal static void ScheduleDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.timeExact + Math.Max(0f, t)));

		static void DestroyDue()
		{
			foreach (var entry in destroyQueue.ToArray())
				if (Time.timeExact >= entry.due - 1e-6)
				{
					destroyQueue.Remove(entry);
					DestroyNow(entry.obj);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			switch (obj)
			{
				case GameObject go:
					DestroyTree(go);
					break;
				case Transform _:
					Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
					break;
				case Component c:
					if (c is MonoBehaviour mb) Retire(mb);
					c.owner.components.Remove(c);
					c.destroyed = true;
					break;
				default:
					obj.destroyed = true;
					break;
			}
		}

		static void DestroyTree(GameObject root)
		{
			var tree = new List<GameObject>();
			Gather(root, tree);
			foreach (GameObject go in tree)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb) Retire(mb);
			root.transform.parent?.children.Remove(root.transform);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				sceneObjects.Remove(go);
				assets.Remove(go);
			}
		}

		static void Gather(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.children) Gather(child.gameObject, into);
		}

		// OnDisable (if enabled) and OnDestroy (if it was ever awake); its coroutines stop.
		static void Retire(MonoBehaviour mb)
		{
			Coroutines.StopAll(mb);
			if (mb.live)
			{
				mb.live = false;
				Invoke(mb, "OnDisable");
			}
			if (mb.awoken) Invoke(mb, "OnDestroy");
			Coroutines.StopAll(mb);
		}

		// --- Scenes ---

		internal static void RequestScene(int index)
		{
			if (!scenes.ContainsKey(index)) throw new ArgumentException($"Scene {index} couldn't be loaded because it has not been added to the build settings.");
			pendingScene = index;
		}

		// Destroys the scene's objects (not those kept by DontDestroyOnLoad) and builds the new scene;
		// Awake/OnEnable of what the builder made run when it returns.
		internal static void LoadScene(int index)
		{
			if (!scenes.TryGetValue(index, out Action build)) throw new ArgumentException($"Scene {index} is not registered.");
			pendingScene = -1;
			foreach (GameObject go in SceneObjects())
				if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) DestroyTree(go);
			buildDepth++;
			try { build(); }
			finally { buildDepth--; }
			foreach (GameObject go in SceneObjects())
				if (go.transform.parent == null) RefreshTree(go);
		}

		// --- Host helpers ---

		internal static void Quit()
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.destroyed && mb.owner.activeInHierarchy) Invoke(mb, "OnApplicationQuit");
		}

		// Forgets every object without calling anything; engine state back to the start.
		internal static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray()) Forget(go);
			foreach (GameObject go in assets.ToArray()) Forget(go);
			sceneObjects.Clear();
			assets.Clear();
			destroyQueue.Clear();
			pendingScene = -1;
			assetDepth = 0;
			buildDepth = 0;
			Coroutines.Clear();
		}

		static void Forget(GameObject go)
		{
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
		}
	}
}

// Part of the engine stand-in: the host side that Unity's player loop would be. It keeps the scene
// registry and the scene's objects, steps frames (Awake, Start, Update, Invoke timers, LateUpdate,
// end-of-frame destroys and scene loads), feeds input and prints what the stand-ins record.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Hosting
{
	public static class Host
	{
		public static float FrameStep = 1f / 30f;
		public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
		// null: PlayerPrefs live in memory only.
		public static string PrefsFile;
		public static SystemLanguage SystemLanguage = SystemLanguage.English;
		public static Vector3 Acceleration;
		// Text typed during the next frame (Input.inputString).
		public static string InputString = string.Empty;

		public static event Action<string> Printed;
		public static List<string> Log = new List<string>();
		// Exceptions thrown by script callbacks since Reset (each is also printed).
		public static List<Exception> Exceptions = new List<Exception>();
		// Raised by Reset so that stand-ins outside this assembly (plugins) restore their statics.
		public static event Action Resetting;
		// True once the application has quit (the player's quit, or Application.Quit at the end of a frame).
		public static bool HasQuit { get; private set; }

		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static double scaledTime;
		internal static bool quitRequested;
		internal static bool Building { get { return building > 0; } }

		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
		static int pendingLoad = -1;
		static int building;
		static long invokeCount;

		internal sealed class PendingInvoke
		{
			public readonly MonoBehaviour target;
			public readonly string method;
			public readonly double due;
			public readonly long order = invokeCount++;

			public PendingInvoke(MonoBehaviour target, string method, double due)
			{
				this.target = target;
				this.method = method;
				this.due = due;
			}
		}

		public static void Seed(int seed) { Random.Seed(seed); }

		public static void RegisterScene(int buildIndex, string name, Action build)
		{
			scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
		}

		// Destroys every object and clears loaded scene, time, input, log and the stand-ins' statics;
		// PlayerPrefs are reloaded from PrefsFile. Scene registrations are kept.
		public static void Reset()
		{
			Unload();
			destroyQueue.Clear();
			invokes.Clear();
			pendingOps.Clear();
			pendingLoad = -1;
			building = 0;
			quitRequested = false;
			HasQuit = false;
			Application.Reset();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Resources.Reset();
			Advertisements.Advertisement.Reset();
			InputString = string.Empty;
			Acceleration = Vector3.zero;
			Log.Clear();
			Exceptions.Clear();
			PlayerPrefs.Load();
			if (Resetting != null) Resetting();
		}

		// Loads a scene now (the first scene; later loads come from Application.LoadLevel at the end of a frame).
		public static void LoadScene(int buildIndex)
		{
			if (!scenes.ContainsKey(buildIndex))
			{
				Print("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Unload();
			Application.loadedLevel = buildIndex;
			Application.loadedLevelName = scenes[buildIndex].Key;
			Time.LevelLoaded();
			building++;
			try { Safely(scenes[buildIndex].Value); }
			finally { building--; }
			foreach (MonoBehaviour b in behaviours.ToArray()) Awaken(b);
			StartPending();
			foreach (AsyncOperation op in pendingOps) op.isDone = true;
			pendingOps.Clear();
		}

		// Asks for a load at the end of the frame; -1 when no scene has that index or name.
		internal static AsyncOperation RequestLoad(int buildIndex)
		{
			AsyncOperation op = new AsyncOperation();
			if (!scenes.ContainsKey(buildIndex))
			{
				Print("Level '" + buildIndex + "' couldn't be loaded because it has not been added to the build settings.");
				return op;
			}
			pendingLoad = buildIndex;
			pendingOps.Add(op);
			return op;
		}

		// Scene names match case-insensitively.
		internal static AsyncOperation RequestLoad(string name)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes)
				if (string.Equals(s.Value.Key, name, StringComparison.OrdinalIgnoreCase))
					return RequestLoad(s.Key);
			Print("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return new AsyncOperation();
		}

		// One frame: input, Start for new scripts, Update, due Invokes, LateUpdate, then the
		// end-of-frame destroys and scene load.
		public static void Step()
		{
			Time.Advance(FrameStep);
			Input.BeginFrame();
			StartPending();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "Update");
			RunInvokes();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "LateUpdate");
			EndFrame();
			Input.EndFrame();
			if (quitRequested) Quit();
		}

		// Steps frames until that much unscaled time has passed.
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-3);
			for (int i = 0; i < frames && !HasQuit; i++) Step();
		}

		public static void Print(string line)
		{
			Log.Add(line);
			if (Printed != null) Printed(line);
		}

		// Runs a script callback as the engine does: an exception is printed and recorded, and the frame goes on.
		public static void Safely(Action callback)
		{
			try
			{
				callback();
			}
			catch (Exception e)
			{
				Exceptions.Add(e);
				Print(Describe(e));
			}
		}

		// Makes a prefab asset of go: out of the scene (never active, no callbacks, not found), still Instantiate-able.
		public static GameObject Prefab(GameObject go)
		{
			go.transform.Attach(null);
			go.isAsset = true;
			return go;
		}

		// The application goes to or comes back from the background.
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnApplicationPause", paused);
		}

		// The application quits: OnApplicationQuit for every script, then PlayerPrefs are saved.
		public static void Quit()
		{
			if (HasQuit) return;
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnApplicationQuit");
			PlayerPrefs.Save();
			HasQuit = true;
		}

		// Every PlayerPrefs key with its value, sorted by key.
		public static SortedDictionary<string, object> AllPrefs() { return PlayerPrefs.All(); }

		// Input feed, read by UnityEngine.Input from the next frame on. A touch set Began or Moved is
		// Stationary in the frames after; a released touch is Ended for one frame, then gone.
		public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase) { Input.SetTouch(fingerId, position, phase); }
		public static void ReleaseTouch(int fingerId) { Input.ReleaseTouch(fingerId); }
		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
		public static void SetMouse(Vector2 position, int button, bool down) { Input.SetMouse(position, button, down); }
		public static void SetAxis(string name, float value) { Input.SetAxis(name, value); }

		// Awake for the scripts below go that are active and not yet awake (deferred while a scene builds).
		internal static void Awaken(GameObject go)
		{
			if (building > 0 || go == null || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b) Awaken(b);
			foreach (Transform child in go.transform.children.ToArray())
				Awaken(child.gameObject);
		}

		internal static void Awaken(MonoBehaviour b)
		{
			if (building > 0 || b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
			b.awoken = true;
			Call(b, "Awake");
		}

		static void StartPending()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.awoken || b.started || b.destroyed || !b.isActiveAndEnabled) continue;
				b.started = true;
				Call(b, "Start");
			}
		}

		static void RunInvokes()
		{
			List<PendingInvoke> due = invokes.Where(i => i.due <= scaledTime + 1e-6).OrderBy(i => i.due).ThenBy(i => i.order).ToList();
			invokes.RemoveAll(due.Contains);
			foreach (PendingInvoke i in due)
				if (!i.target.destroyed) Call(i.target, i.method);
		}

		static void EndFrame()
		{
			foreach (Object o in destroyQueue.ToArray()) Kill(o);
			destroyQueue.Clear();
			Purge();
			if (pendingLoad < 0) return;
			int index = pendingLoad;
			pendingLoad = -1;
			LoadScene(index);
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				go.transform.Attach(null);
				KillTree(go);
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c.gameObject != null) c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else if (!(o is Transform))
				o.destroyed = true;
		}

		static void KillTree(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) KillTree(child.gameObject);
		}

		static void Unload()
		{
			foreach (GameObject go in sceneObjects) KillTree(go);
			Purge();
		}

		static void Purge()
		{
			sceneObjects.RemoveAll(go => go.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			invokes.RemoveAll(i => i.target.destroyed);
		}

		// Components of that type on active scene objects.
		internal static IEnumerable<Component> ActiveComponents(Type type)
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) yield return c;
			}
		}

		// A method declared by the script's class or a base class below MonoBehaviour, private ones too.
		internal static MethodInfo FindMethod(Type type, string name, Type[] parameters)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
				if (found != null) break;
			}
			methods[key] = found;
			return found;
		}

		static void Call(MonoBehaviour b, string name, params object[] args)
		{
			Type[] types = args.Select(a => a.GetType()).ToArray();
			MethodInfo m = FindMethod(b.GetType(), name, types);
			if (m != null) Safely(() => m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null));
		}

		// As the engine logs it: "Type: message" and the script frames of the stack.
		static string Describe(Exception e)
		{
			IEnumerable<string> frames = (e.StackTrace ?? string.Empty).Split('\n')
				.Select(l => l.TrimEnd())
				.Where(l => l.Length > 0 && !l.Contains("System.Reflection.") && !l.Contains("UnityEngine.Hosting.Host") && !l.Contains("System.RuntimeMethodHandle"))
				.Take(4);
			return e.GetType().Name + ": " + e.Message + string.Concat(frames.Select(f => "\n" + f));
		}
	}
}

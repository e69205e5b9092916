// The host side of the Unity engine stand-in (Unity has no public API for this): runs one frame,
// loads the levels the host registers, and takes the simulated input and platform settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		internal static int deferAwake;
		internal static bool inEndOfFrame;
		static readonly List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<(Object obj, double time)> timedDestroy = new List<(Object, double)>();
		static readonly SortedDictionary<int, (string name, Action build)> scenes = new SortedDictionary<int, (string, Action)>();
		internal static int pendingLevel = -1;
		static AsyncOperation pendingOp;

		/// <summary>Exceptions thrown by scripts (messages and coroutines); each is also logged, and the frame goes on, as in Unity.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>Set by Application.Quit (after OnApplicationQuit and the PlayerPrefs write): the host ends its loop.</summary>
		public static bool QuitRequested { get; internal set; }
		/// <summary>Index of the last level loaded, -1 before any.</summary>
		public static int LoadedLevel { get; private set; } = -1;

		/// <summary>An empty world: objects dropped without messages, time and input at zero, the
		/// registered levels and resources forgotten, platform settings at their defaults, PlayerPrefs
		/// read again from its file.</summary>
		public static void Reset()
		{
			foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); routines.Clear(); colliders.Clear(); bodies.Clear();
			awakeQueue.Clear(); destroyQueue.Clear(); timedDestroy.Clear(); scenes.Clear(); Errors.Clear();
			deferAwake = 0; inEndOfFrame = false; pendingLevel = -1; pendingOp = null; LoadedLevel = -1; QuitRequested = false;
			Collider2D.pairs.Clear();
			Time.Reset(); Input.Reset(); Screen.Reset(); Application.Reset(); Resources.Reset(); PlayerPrefs.Reload();
		}

		/// <summary>Runs one frame: time and input, Start, 2D physics and triggers, Update, coroutines,
		/// LateUpdate, OnGUI, end-of-frame coroutines, destroys, then a requested level load.
		/// Input set before the call holds for this frame (touches and key/button presses for this frame only).</summary>
		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			for (int i = 0; i < behaviours.Count; i++)
			{
				var b = behaviours[i];
				if (!b.started && b.awoken && Live(b)) { b.started = true; Call(b, "Start"); }
			}
			if (Time.deltaTime > 0) { Rigidbody2D.Integrate(Time.deltaTime); Collider2D.CheckTriggers(); }
			Each("Update");
			Coroutine.Tick(false);
			Each("LateUpdate");
			Each("OnGUI");
			inEndOfFrame = true;
			Coroutine.Tick(true);
			inEndOfFrame = false;
			ProcessDestroys();
			if (pendingLevel >= 0) LoadNow(pendingLevel);
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(o => o.destroyed);
			colliders.RemoveAll(o => o.destroyed);
			bodies.RemoveAll(o => o.destroyed);
			Input.EndFrame();
		}

		/// <summary>Registers the code that builds level index (what the Unity scene holds) for Application.LoadLevel.</summary>
		public static void RegisterScene(int index, string name, Action build) => scenes[index] = (name, build);

		/// <summary>Loads a registered level now (the host's first scene): as Application.LoadLevel, without waiting for the frame's end.</summary>
		public static void LoadScene(int index) { if (RequestLoad(index) != null) LoadNow(index); }

		/// <summary>Makes go a prefab asset: outside the scene (no messages, not found, kept through loads),
		/// only a source for Instantiate. Make it before adding components or parenting children to it.</summary>
		public static GameObject MakePrefab(GameObject go) { go.isAsset = true; go.ChangeActivation(() => { }); return go; }

		/// <summary>An object Resources.Load answers for path (e.g. the prefab "audioPrefab").</summary>
		public static void RegisterResource(string path, Object obj) => Resources.registered[path] = obj;

		/// <summary>Sends OnApplicationPause(paused) to the scripts, as when the app goes to or leaves the background.</summary>
		public static void ApplicationPause(bool paused) => SendToAll("OnApplicationPause", paused);

		public static void SetKey(KeyCode key, bool pressed) => Input.Set(Input.keys, key, pressed);
		public static void SetMouseButton(int button, bool pressed) => Input.Set(Input.buttons, button, pressed);
		public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;
		/// <summary>The touches of the next frame only.</summary>
		public static void SetTouches(params Touch[] touches) => Input.touches = touches;
		public static void SetAcceleration(Vector3 acceleration) => Input.acceleration = acceleration;
		public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;
		public static void SetScreen(int width, int height, float dpi) { Screen.width = width; Screen.height = height; Screen.dpi = dpi; }
		public static void SetPlatform(RuntimePlatform platform, bool isEditor) { Application.platform = platform; Application.isEditor = isEditor; }
		public static void SetSystemLanguage(SystemLanguage language) => Application.systemLanguage = language;

		// ---- inside the stand-in ----

		static bool Live(MonoBehaviour b) => !b.destroyed && b.enabledField && b.gameObject.activeInHierarchy;

		static void Each(string message)
		{
			int n = behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				var b = behaviours[i];
				if (b.started && Live(b)) Call(b, message);
			}
		}

		internal static void SendToAll(string message, object arg)
		{
			foreach (var b in behaviours.ToArray())
				if (!b.destroyed && b.gameObject.activeInHierarchy) Call(b, message, arg, true);
		}

		/// <summary>SendMessage: every script of an active object (disabled ones too), as in Unity.</summary>
		internal static void Send(GameObject go, string message, object arg, bool hasArg, SendMessageOptions options)
		{
			bool found = false;
			if (go.activeInHierarchy)
				foreach (var b in go.GetComponents<MonoBehaviour>())
					if (!b.destroyed) found |= Call(b, message, arg, hasArg);
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + message + " has no receiver!");
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour b) behaviours.Add(b);
			else if (c is Collider2D col) colliders.Add(col);
			else if (c is Rigidbody2D body) bodies.Add(body);
		}

		internal sealed class Msg { public MethodInfo method; public int argc; public Type argType; public object Invoke(object target, object[] args) => method.Invoke(target, args); }
		static readonly Dictionary<(Type, string), Msg> methods = new Dictionary<(Type, string), Msg>();

		/// <summary>The method a message of that name reaches: public or not, declared on the type or a base, with 0 or 1 parameter.</summary>
		internal static Msg FindMethod(Type type, string name)
		{
			lock (methods)
			{
				if (methods.TryGetValue((type, name), out var msg)) return msg;
				for (var t = type; msg == null && t != null && t != typeof(Component); t = t.BaseType)
					foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var ps = m.GetParameters();
						if (m.Name == name && ps.Length <= 1 && !m.IsGenericMethodDefinition)
						{
							msg = new Msg { method = m, argc = ps.Length, argType = ps.Length == 1 ? ps[0].ParameterType : null };
							break;
						}
					}
				return methods[(type, name)] = msg;
			}
		}

		/// <summary>Calls the message on b if it has it (true); a method returning IEnumerator runs as a coroutine.</summary>
		internal static bool Call(MonoBehaviour b, string message, object arg = null, bool hasArg = false)
		{
			var m = FindMethod(b.GetType(), message);
			if (m == null) return false;
			object[] args = null;
			if (m.argc == 1) args = new[] { hasArg || !m.argType.IsValueType ? arg : Activator.CreateInstance(m.argType) };
			try
			{
				if (m.Invoke(b, args) is IEnumerator e) b.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (ArgumentException e) { Report(e); }
			return true;
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e.ToString());
		}

		/// <summary>Brings b's messages in line with its state: Awake once when first active (held back
		/// while a scene or an Instantiate is being built), OnEnable/OnDisable as it becomes live or not,
		/// coroutines stopped when its object is inactive.</summary>
		internal static void Refresh(MonoBehaviour b)
		{
			if (b.destroyed) return;
			var go = b.gameObject;
			if (go.activeInHierarchy && !b.awoken)
			{
				if (deferAwake > 0) { if (!b.queued) { b.queued = true; awakeQueue.Add(b); } return; }
				b.awoken = true;
				Call(b, "Awake");
				if (b.destroyed) return;
			}
			bool live = b.awoken && Live(b);
			if (live && !b.enableSent) { b.enableSent = true; Call(b, "OnEnable"); }
			else if (!live && b.enableSent) { b.enableSent = false; Call(b, "OnDisable"); }
			if (!go.activeInHierarchy) b.StopAllCoroutines();
		}

		internal static void EndDefer()
		{
			if (--deferAwake > 0) return;
			while (awakeQueue.Count > 0)
			{
				var queue = awakeQueue.ToArray();
				awakeQueue.Clear();
				foreach (var b in queue) { b.queued = false; Refresh(b); }
			}
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if (t > 0) timedDestroy.Add((obj, Time.now + t));
			else destroyQueue.Add(obj);
		}

		static void ProcessDestroys()
		{
			for (int i = timedDestroy.Count - 1; i >= 0; i--)
				if (timedDestroy[i].time <= Time.now + 1e-6) { destroyQueue.Add(timedDestroy[i].obj); timedDestroy.RemoveAt(i); }
			while (destroyQueue.Count > 0)
			{
				var list = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (var o in list) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go) { DestroyTree(go); go.transform.SetParentRaw(null); }
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			if (go.destroyed) return;
			foreach (var c in go.components.ToArray()) DestroyComponent(c);
			foreach (var t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
			go.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour b)
			{
				b.StopAllCoroutines();
				if (b.enableSent) { b.enableSent = false; Call(b, "OnDisable"); }
				if (b.awoken) Call(b, "OnDestroy");
			}
			c.destroyed = true;
		}

		static int SceneIndex(string name)
		{
			foreach (var s in scenes) if (s.Value.name == name) return s.Key;
			return -1;
		}

		internal static AsyncOperation RequestLoad(string name) => RequestLoad(SceneIndex(name), name);
		internal static AsyncOperation RequestLoad(int index, string name = null)
		{
			if (!scenes.ContainsKey(index))
			{
				Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been registered (Engine.RegisterScene).");
				return null;
			}
			pendingLevel = index;
			return pendingOp = new AsyncOperation();
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, builds the level (Awake and
		/// OnEnable after it is all built), then sends OnLevelWasLoaded(index).</summary>
		static void LoadNow(int index)
		{
			var op = pendingOp;
			pendingLevel = -1; // a load asked for while this level builds (Awake, OnLevelWasLoaded) comes next
			pendingOp = null;
			foreach (var go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroy && !go.isAsset) DestroyNow(go);
			deferAwake++;
			try { scenes[index].build(); }
			catch (Exception e) { Report(e); }
			finally { EndDefer(); }
			LoadedLevel = index;
			if (op != null) { op.isDone = true; op.progress = 1f; }
			SendToAll("OnLevelWasLoaded", index);
		}
	}
}

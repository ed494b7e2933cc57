// Stand-in for the Unity engine: the player loop, levels, time, input, screen, console and saved keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Application
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string nextLevel;
		internal static bool running, building;

		public static string loadedLevelName { get; private set; }

		public static void LoadLevel(string name)
		{
			nextLevel = name;
			if (!running) EndOfFrame();
		}

		// Stand-in's own, for the host: a level's builder under its name.
		public static void RegisterLevel(string name, Action build) => levels[name] = build;

		// Stand-in's own, for the host: every object of the loaded level.
		public static IEnumerable<GameObject> Objects => objects.ToList();

		// Stand-in's own, for the host: runs frames for that many seconds.
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; n--) Frame();
		}

		static void Frame()
		{
			running = true;
			Time.time += Time.deltaTime;
			foreach (var go in Objects.Where(o => o.activeInHierarchy))
				foreach (var c in go.components.ToList().Where(c => !c.awoken)) c.OnSwitchedOn();
			foreach (var b in Scripts().Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
			foreach (var b in Scripts()) if (b.started && Runs(b)) Send(b, "FixedUpdate");
			foreach (var b in Scripts()) if (b.started && Runs(b)) Send(b, "Update");
			foreach (var r in routines.ToList())
				if (r.at <= Time.time + 1e-4f && routines.Remove(r)) Step(r.owner, r.routine);
			foreach (var go in Objects.Where(o => o.activeInHierarchy))
				foreach (var c in go.components.ToList()) c.Tick(Time.deltaTime);
			Input.pressed = false;
			running = false;
			EndOfFrame();
		}

		static List<MonoBehaviour> Scripts() =>
			Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
		static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

		static void EndOfFrame()
		{
			foreach (var d in doomed.Where(d => d.at <= Time.time + 1e-4f).ToList())
			{
				doomed.Remove(d);
				// Only GameObjects are removed here, so a Destroy on a component is dropped, while
				// Unity removes that component.
				if (d.obj is GameObject go) Remove(go);
			}
			StopInactiveRoutines();
			if (nextLevel == null) return;
			string name = nextLevel;
			nextLevel = null;
			if (!levels.TryGetValue(name, out Action build)) { Debug.LogError("Level '" + name + "' is not registered"); return; }
			Debug.Log("Loading level " + name);
			foreach (var go in objects.ToList()) Remove(go);
			doomed.Clear();
			loadedLevelName = name;
			building = true;
			build();
			building = false;
		}

		static void Remove(GameObject go)
		{
			foreach (Transform child in go.transform) Remove(child.gameObject);
			go.transform.parent = null;
			go.destroyed = true;
			go.components.ForEach(c => c.destroyed = true);
			objects.Remove(go);
		}

		internal static void DestroyAt(Object obj, float at) => doomed.Add((obj, at));

		internal static void Enable(GameObject go)
		{
			foreach (var c in go.components.ToList()) c.OnSwitchedOn();
			foreach (Transform child in go.transform) if (child.gameObject.activeSelf) Enable(child.gameObject);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo m))
				methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return m;
		}

		internal static void Send(MonoBehaviour b, string message) => Method(b.GetType(), message)?.Invoke(b, null);

		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if (!routine.MoveNext()) return;
			float wait = routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime;
			routines.Add((owner, routine, Time.time + wait));
		}

		internal static void StopInactiveRoutines() =>
			routines.RemoveAll(r => r.owner.destroyed || !r.owner.gameObject.activeInHierarchy);
	}

	/// <summary>
	/// deltaTime never changes here, so Run(1) is exactly 50 frames; in Unity it is the measured
	/// length of each frame.
	/// </summary>
	public static class Time
	{
		// Every frame is one fixed step, so Update and FixedUpdate see the same deltaTime.
		public static float deltaTime => 0.02f;
		internal static float time;
	}

	public static class Screen
	{
		// Settable: stand-in's own, for the host.
		public static int width { get; set; } = 405;
		public static int height { get; set; } = 600;
	}

	public static class Input
	{
		internal static bool pressed;
		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Any button other than Fire1 gives false here; Unity throws for a button name that is not
		/// set up in its input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) => pressed && buttonName == "Fire1";

		// Stand-in's own, for the host: Fire1 is down at this screen point for the next frame.
		public static void Click(float x, float y)
		{
			mousePosition = new Vector3(x, y, 0);
			pressed = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();
		public static int Range(int min, int max) => source.Next(min, max);
	}

	// Keys are kept in PlayerPrefs.txt in the working folder, one "key=value" a line.
	public static class PlayerPrefs
	{
		const string Path = "PlayerPrefs.txt";
		static List<string> Lines() => File.Exists(Path) ? File.ReadAllLines(Path).ToList() : new List<string>();
		public static bool HasKey(string key) => Lines().Any(l => l.StartsWith(key + "="));
		public static void SetInt(string key, int value)
		{
			var lines = Lines();
			lines.RemoveAll(l => l.StartsWith(key + "="));
			lines.Add(key + "=" + value);
			File.WriteAllLines(Path, lines);
		}
	}
}

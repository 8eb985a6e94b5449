// Stand-in for Unity's player loop (UnityEngine): Host plays the host's part. It builds scenes that the
// program registers by name, steps frames of game time, sends the scripts their messages and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time, repeat;
		}

		internal const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static List<GameObject> _objects = new List<GameObject> ();
		internal static List<Invocation> _invokes = new List<Invocation> ();
		internal static List<Tuple<MonoBehaviour, IEnumerator>> _routines = new List<Tuple<MonoBehaviour, IEnumerator>> ();
		internal static List<Tuple<Object, float>> _destroys = new List<Tuple<Object, float>> ();
		internal static bool _makingPrefab;
		internal static string _levelToLoad;
		private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action> ();
		private static readonly Dictionary<Tuple<Type, string>, MethodInfo> _methods = new Dictionary<Tuple<Type, string>, MethodInfo> ();
		private static HashSet<KeyCode> _keys = new HashSet<KeyCode> ();
		private static bool _tap, _building;
		private static float _fixedTime;

		/// <summary>Unscaled seconds of one frame; the fixed step is the same, so each frame has one physics step.</summary>
		public static float FrameTime = 0.02f;
		public static readonly Dictionary<string, float> Axes = new Dictionary<string, float> ();

		/// <summary>The components of type T on the objects that are active in the scene.</summary>
		internal static T[] Active<T> ()
		{
			return _objects.Where (go => go.activeInHierarchy).SelectMany (go => go._components).OfType<T> ().ToArray ();
		}

		public static void RegisterScene (string name, Action build) { _scenes [name] = build; }

		/// <summary>A GameObject that is an asset, not in the scene: it gets no messages, and Instantiate clones it.</summary>
		public static GameObject Prefab (string name)
		{
			_makingPrefab = true;
			try
			{
				return new GameObject (name);
			}
			finally
			{
				_makingPrefab = false;
			}
		}

		/// <summary>Runs build, then wakes what it made, as a scene's objects wake once the scene is loaded.</summary>
		public static void Build (Action build)
		{
			_building = true;
			try
			{
				build ();
			}
			finally
			{
				_building = false;
			}
			Refresh ();
		}

		public static void Press (KeyCode key) { _keys.Add (key); }
		public static void Tap () { _tap = true; }
		public static void Tilt (float x) { Input.acceleration = new Vector3 (x, 0, 0); }

		/// <summary>A restart: the scene, time and input are cleared and PlayerPrefs is read again from its file.</summary>
		public static void Reset ()
		{
			foreach (var go in _objects.ToArray ())
				DestroyNow (go);
			_invokes.Clear ();
			_routines.Clear ();
			_destroys.Clear ();
			_scenes.Clear ();
			Axes.Clear ();
			_levelToLoad = Application.loadedLevelName = null;
			Time.time = _fixedTime = 0;
			Time.timeScale = AudioListener.volume = 1;
			Input.acceleration = Vector3.zero;
			PlayerPrefs._values = null;
		}

		public static void Run (float seconds)
		{
			for (var t = FrameTime / 2; t < seconds; t += FrameTime)
				Frame ();
		}

		public static void Frame ()
		{
			Input._keys = _keys;
			_keys = new HashSet<KeyCode> ();
			Input._tap = _tap;
			_tap = false;
			var frameDelta = Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += frameDelta;
			var scripts = Active<MonoBehaviour> ().Where (s => s.enabled).ToArray ();
			foreach (var s in scripts.Where (s => !s._started))
			{
				s._started = true;
				Send (s, "Start");
			}
			Time.deltaTime = Time.fixedDeltaTime;
			for (_fixedTime += frameDelta; _fixedTime >= Time.fixedDeltaTime; _fixedTime -= Time.fixedDeltaTime)
			{
				Each (scripts, "FixedUpdate");
				Physics.Step ();
			}
			Time.deltaTime = frameDelta;
			Each (scripts, "Update");
			foreach (var i in _invokes.Where (i => i.time <= Time.time).ToArray ())
			{
				if (i.repeat > 0 && i.target)
					i.time += i.repeat;
				else
					_invokes.Remove (i);
				if (i.target)
					Send (i.target, i.method);
			}
			foreach (var r in _routines.ToArray ())
				Resume (r);
			Each (scripts, "LateUpdate");
			foreach (var d in _destroys.Where (d => d.Item2 <= Time.time).ToArray ())
			{
				_destroys.Remove (d);
				if (d.Item1 is GameObject go)
					DestroyNow (go);
				else if (d.Item1 is Component c)
				{
					c._destroyed = true;
					c.gameObject._components.Remove (c);
				}
			}
			if (_levelToLoad != null)
				LoadLevel ();
		}

		private static void LoadLevel ()
		{
			var name = _levelToLoad;
			_levelToLoad = null;
			if (!_scenes.TryGetValue (name, out var build))
			{
				Debug.Log ("Level '" + name + "' is not registered");
				return;
			}
			foreach (var go in _objects.Where (go => !go.transform.parent && !go._kept).ToArray ())
				DestroyNow (go);
			Application.loadedLevelName = name;
			Build (build);
		}

		private static void DestroyNow (GameObject go)
		{
			foreach (Transform child in go.transform._children.ToArray ())
				DestroyNow (child.gameObject);
			go._activeSelf = false;
			Refresh ();
			go._destroyed = true;
			_objects.Remove (go);
			go.transform._parent?._children.Remove (go.transform);
		}

		private static void Each (MonoBehaviour[] scripts, string message)
		{
			foreach (var s in scripts.Where (s => s && s.enabled && s.gameObject.activeInHierarchy))
				Send (s, message);
		}

		/// <summary>Awake once and OnEnable for what became active, OnDisable for what stopped being so.</summary>
		internal static void Refresh ()
		{
			if (_building)
				return;
			foreach (var c in _objects.ToArray ().SelectMany (go => go._components.ToArray ()))
			{
				var active = c.gameObject.activeInHierarchy;
				if (active && !c._awoken)
				{
					c._awoken = true;
					Send (c, "Awake");
				}
				var on = active && c is Behaviour b && b.enabled;
				if (on == c._on)
					continue;
				c._on = on;
				if (on && c is AudioSource audio && audio.playOnAwake)
					audio.Play ();
				Send (c, on ? "OnEnable" : "OnDisable");
			}
		}

		internal static void Resume (Tuple<MonoBehaviour, IEnumerator> r)
		{
			if (!r.Item1 || !r.Item1.gameObject.activeInHierarchy)
			{
				_routines.Remove (r);
				return;
			}
			try
			{
				if (r.Item2.MoveNext ())
					return;
			}
			catch (Exception e)
			{
				Debug.Log (e);
			}
			_routines.Remove (r);
		}

		/// <summary>Calls a script's message by name; like Unity, an exception is printed and the frame goes on.</summary>
		internal static void Send (Component c, string message, params object[] args)
		{
			if (!(c is MonoBehaviour))
				return;
			var key = Tuple.Create (c.GetType (), message);
			if (!_methods.TryGetValue (key, out var m))
			{
				for (var t = c.GetType (); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods (Fields).FirstOrDefault (x => x.Name == message);
				_methods [key] = m;
			}
			try
			{
				m?.Invoke (c, m.GetParameters ().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log (e.InnerException);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1, fixedDeltaTime = 0.02f;
	}

	public static class Input
	{
		internal static HashSet<KeyCode> _keys = new HashSet<KeyCode> ();
		internal static bool _tap;
		public static Vector3 acceleration;

		public static float GetAxis (string axisName) { return Host.Axes.TryGetValue (axisName, out var v) ? v : 0; }
		public static bool GetKeyDown (KeyCode key) { return _keys.Contains (key); }
		public static bool GetMouseButtonDown (int button) { return button == 0 && _tap; }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Screen
	{
		public static int width = 1280, height = 720, sleepTimeout;
		public static float dpi = 160;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		public static string loadedLevelName;

		public static void OpenURL (string url) { Debug.Log ("OpenURL " + url); }

		/// <summary>Loads at the end of the frame: the scene's objects go, but those kept by DontDestroyOnLoad.</summary>
		public static void LoadLevel (string name) { Host._levelToLoad = name; }
	}

	/// <summary>Keeps its values in a plain file in the working folder, so they survive a restart.</summary>
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.txt";
		internal static Dictionary<string, int> _values;

		private static Dictionary<string, int> Values
		{
			get
			{
				return _values ??= File.Exists (FileName)
					? File.ReadAllLines (FileName).Select (l => l.Split ('\t')).ToDictionary (p => p [0], p => int.Parse (p [1]))
					: new Dictionary<string, int> ();
			}
		}

		public static int GetInt (string key, int defaultValue) { return Values.TryGetValue (key, out var v) ? v : defaultValue; }

		public static void SetInt (string key, int value)
		{
			Values [key] = value;
			File.WriteAllLines (FileName, _values.Select (p => p.Key + "\t" + p.Value));
		}

		public static void DeleteAll ()
		{
			_values = new Dictionary<string, int> ();
			File.Delete (FileName);
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}

// A plain stand-in for the Unity engine, which does not run here: only the members that src/ and
// example/ call, and a small player loop (MonoBehaviour.RunFrame) in place of the engine's.
// Its Quaternion is .NET's, whose Lerp is a normalised lerp.
global using Quaternion = System.Numerics.Quaternion;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal static readonly List<Object> live = new List<Object>();
		internal bool destroyed;
		public string name;

		public Object() { live.Add(this); }
		public static Object FindObjectOfType(Type type) => live.Find(type.IsInstanceOfType);

		// as in Unity, a destroyed object equals null
		public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
	}

	public class GameObject : Object
	{
		public readonly Transform transform;
		public bool activeSelf = true;

		public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); }
		public void SetActive(bool value) => activeSelf = value;
		public T AddComponent<T>() where T : Component, new() => new T { gameObject = this, name = name };
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.Identity;
	}

	public class AudioSource : Component { public void Play() => Console.WriteLine("sound: " + gameObject.name); }

	public class MonoBehaviour : Component
	{
		internal static readonly List<(double due, Action run)> tasks = new List<(double, Action)>();
		static double now;
		bool started;

		// messages go to the methods of that name, private ones too
		void Send(string message) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

		public void Invoke(string methodName, float time) => tasks.Add((now + time, () => Send(methodName)));
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			double due = now + time;
			void Repeat()
			{
				Send(methodName);
				tasks.Add((due += repeatRate, Repeat));
			}
			tasks.Add((due, Repeat));
		}

		public void StartCoroutine(IEnumerator routine)
		{
			// A yield of null is resumed later in the same frame here, unlike Unity, which waits
			// for the next frame.
			if (routine.MoveNext())
				tasks.Add((now + ((routine.Current as WaitForSeconds)?.seconds ?? 0), () => StartCoroutine(routine)));
		}

		// the player loop: runs one frame
		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			now += deltaTime;
			var behaviours = live.OfType<MonoBehaviour>().ToList();
			// Only Start and Update are sent here; Unity also sends Awake and OnEnable.
			foreach (var behaviour in behaviours.Where(behaviour => behaviour && !behaviour.started))
			{
				behaviour.started = true;
				behaviour.Send("Start");
			}
			for (int i; (i = tasks.FindIndex(task => task.due <= now)) >= 0;)
			{
				var task = tasks[i];
				tasks.RemoveAt(i);
				task.run();
			}
			// Inactive objects still get Update here, unlike Unity, which skips objects that are
			// not active.
			foreach (var behaviour in behaviours.Where(behaviour => behaviour))
				behaviour.Send("Update");
		}
	}

	public record WaitForSeconds(float seconds);

	public static class Time { public static float deltaTime; }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { (this.x, this.y, this.z) = (x, y, z); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
	}

	// kept in PlayerPrefs.txt in the working folder, "key=value" a line
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";

		static Dictionary<string, int> Load()
		{
			var prefs = new Dictionary<string, int>();
			if (File.Exists(FileName))
				foreach (var pair in File.ReadAllLines(FileName).Select(line => line.Split('=')).Where(pair => pair.Length == 2))
					prefs[pair[0]] = int.TryParse(pair[1], out var value) ? value : 0;
			return prefs;
		}

		public static bool HasKey(string key) => Load().ContainsKey(key);
		public static int GetInt(string key) => Load().GetValueOrDefault(key);

		public static void SetInt(string key, int value)
		{
			var prefs = Load();
			prefs[key] = value;
			File.WriteAllLines(FileName, prefs.Select(pref => pref.Key + "=" + pref.Value));
		}
	}

	public static class Application
	{
		public static void OpenURL(string url) => Console.WriteLine("url: " + url);
		// ends the current scene: its objects are destroyed, their pending calls dropped
		public static void LoadLevel(string name)
		{
			// The scene ends at once here and nothing is loaded; Unity loads the new level at the
			// end of the frame.
			Object.live.ForEach(o => o.destroyed = true);
			Object.live.Clear();
			MonoBehaviour.tasks.Clear();
			Console.WriteLine("level: " + name);
		}
	}

	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
}

namespace UnityEngine.UI
{
	public class Button : Component { }

	public class Text : Component { public string text; }
}

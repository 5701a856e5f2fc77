// Stand-in for Five, the studio framework: singletons, saved values, remote defaults and waits.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Five
{
	/// <summary>
	/// The one object of its type, living outside every scene.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		public static T Instance
		{
			get
			{
				// Found among the live objects, so a world started anew gets a new one.
				return PlayerLoop.objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null) ?? new GameObject(typeof(T).Name).AddComponent<T>();
			}
		}
	}

	/// <summary>
	/// The one object of its type in its scene, known while that scene is loaded.
	/// </summary>
	public class SceneSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		public static T Instance { get; private set; }

		protected virtual void Awake()
		{
			Instance = this as T;
		}

		protected virtual void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}
	}

	/// <summary>
	/// Saved values, kept as key=value lines in prefs.txt in the working folder.
	/// </summary>
	public static class SecurePrefs
	{
		private const string path = "prefs.txt";

		public static string GetString(string key, string defaultValue = "")
		{
			return Read().TryGetValue(key, out var value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			var prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}

		public static long GetLong(string key, long defaultValue = 0)
		{
			return long.Parse(GetString(key, defaultValue.ToString()));
		}

		public static void SetLong(string key, long value)
		{
			SetString(key, value.ToString());
		}

		public static void AddLong(string key, long amount)
		{
			SetLong(key, GetLong(key) + amount);
		}

		// Read on every call, so a deleted file starts clean.
		private static Dictionary<string, string> Read()
		{
			return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		}
	}

	/// <summary>
	/// Remote-config values; with no remote server here each answers the default it was added with.
	/// </summary>
	public static class RemoteVars
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static void Add<T>(string group, string key, T defaultValue)
		{
			values[group + "/" + key] = defaultValue;
		}

		public static T Get<T>(string group, string key)
		{
			return (T)values[group + "/" + key];
		}
	}

	/// <summary>
	/// Coroutine waits.
	/// </summary>
	public static class Wait
	{
		public static WaitForSeconds For(float seconds)
		{
			return new WaitForSeconds(seconds);
		}
	}
}

// Stand-in for the Unity engine (UnityEngine, its SceneManagement and Events): objects, components,
// scenes and a player loop, with only the members the game calls. No renderer, input or audio device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Base of all that the engine keeps.
	/// </summary>
	public class Object
	{
		public string name;

		/// <summary>
		/// Deep copy: fields of the copies that point into the original point to the matching copies.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Transform parent)
		{
			var copies = new Dictionary<object, object>();
			var copy = Copy(original, parent, copies);

			foreach (var pair in copies)
			{
				foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsInitOnly))
				{
					var value = field.GetValue(pair.Key);
					// Each copy gets an empty event of its own, so listeners never land on the prefab's.
					field.SetValue(pair.Value, value is UnityEvent ? new UnityEvent() : value != null && copies.TryGetValue(value, out var part) ? part : value);
				}
			}

			return copy;
		}

		private static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> copies)
		{
			var copy = new GameObject(original.name);
			copy.components.Clear();
			copies[original] = copy;

			foreach (var component in original.components)
			{
				copies[component] = copy.AddComponent(component.GetType());
			}

			copy.scene = parent.gameObject.scene;
			copy.SetActive(original.activeSelf);
			copy.transform.SetParent(parent);

			foreach (var child in original.transform.children.ToList())
			{
				Copy(child.gameObject, copy.transform, copies);
			}

			return copy;
		}
	}

	/// <summary>
	/// An object in a scene, made of components; the first is always its Transform.
	/// </summary>
	public class GameObject : Object
	{
		public readonly List<Component> components = new List<Component>();
		internal bool destroyed;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			PlayerLoop.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;

		/// <summary>
		/// The scene it was made for; null lives outside every scene.
		/// </summary>
		public string scene { get; internal set; } = SceneManager.loading;

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;

			// A RectTransform takes the plain Transform's place.
			if (component is Transform && components.Count > 0)
			{
				components[0] = component;
			}
			else
			{
				components.Add(component);
			}

			PlayerLoop.Call(component, "Awake");
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}
	}

	/// <summary>
	/// A part of a GameObject.
	/// </summary>
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}

	/// <summary>
	/// Scale and place in the hierarchy.
	/// </summary>
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localScale = new Vector3(1, 1, 1);

		public void SetParent(Transform parent)
		{
			parent.children.Add(this);
		}
	}

	/// <summary>
	/// A Transform of a UI element.
	/// </summary>
	public class RectTransform : Transform
	{
	}

	/// <summary>
	/// A script: the player loop calls its Awake, Start, Update and OnDestroy.
	/// </summary>
	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	/// <summary>
	/// Runs the frames: Start once, then Update, on every behaviour of an active object, then the
	/// coroutines.
	/// </summary>
	public static class PlayerLoop
	{
		/// <summary>
		/// A running coroutine and when it may go on.
		/// </summary>
		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float resumeAt;
			public int frame;
		}

		public static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static int frame;

		public static void Frame(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;

			foreach (var behaviour in Live().Where(b => !b.started))
			{
				if (Alive(behaviour))
				{
					behaviour.started = true;

					if (Call(behaviour, "Start") is IEnumerator steps)
					{
						var routine = new Routine { owner = behaviour, steps = steps };
						routines.Add(routine);
						Step(routine);
					}
				}
			}

			foreach (var behaviour in Live().Where(b => b.started))
			{
				if (Alive(behaviour))
				{
					Call(behaviour, "Update");
				}
			}

			foreach (var routine in routines.ToList())
			{
				if (routine.owner.gameObject.destroyed)
				{
					routines.Remove(routine);
				}
				// Resumes in a later frame than the one it paused in.
				else if (routine.frame < frame && Time.time >= routine.resumeAt && Alive(routine.owner))
				{
					Step(routine);
				}
			}
		}

		/// <summary>
		/// Destroys every object and scene, for a world started anew.
		/// </summary>
		public static void Reset()
		{
			foreach (var gameObject in objects.ToList())
			{
				Destroy(gameObject);
			}

			SceneManager.loadedScenes.Clear();
			routines.Clear();
			Time.time = 0;
		}

		internal static void Destroy(GameObject gameObject)
		{
			gameObject.destroyed = true;
			objects.Remove(gameObject);

			foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>())
			{
				Call(behaviour, "OnDestroy");
			}
		}

		internal static object Call(Component component, string method)
		{
			return component.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes)?.Invoke(component, null);
		}

		// The behaviours of active objects; a snapshot, since a callback can unload a scene mid-frame.
		public static List<MonoBehaviour> Live()
		{
			return objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}

		private static bool Alive(MonoBehaviour behaviour)
		{
			return !behaviour.gameObject.destroyed && behaviour.gameObject.activeSelf;
		}

		private static void Step(Routine routine)
		{
			routine.frame = frame;

			if (!routine.steps.MoveNext())
			{
				routines.Remove(routine);
			}
			else
			{
				routine.resumeAt = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			}
		}
	}

	/// <summary>
	/// Game time, advanced by the player loop.
	/// </summary>
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	/// <summary>
	/// A coroutine's pause in game time.
	/// </summary>
	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Three floats.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0, 0, 0); }
		}
	}

	/// <summary>
	/// A colour with alpha.
	/// </summary>
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString()
		{
			return $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
		}
	}

	/// <summary>
	/// An image asset.
	/// </summary>
	public class Sprite : Object
	{
	}

	/// <summary>
	/// A sound asset.
	/// </summary>
	public class AudioClip : Object
	{
	}

	/// <summary>
	/// Plays sounds; with no audio device here it prints them.
	/// </summary>
	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine("sound: " + clip.name);
		}
	}

	/// <summary>
	/// The see-through level of a UI group.
	/// </summary>
	public class CanvasGroup : Component
	{
		public float alpha = 1;
	}

	/// <summary>
	/// Assets shipped under Resources beside the program.
	/// </summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object, new()
		{
			return File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new T { name = Path.GetFileName(path) } : null;
		}

		// Loaded sprites are plain objects here, freed with their last reference.
		public static void UnloadUnusedAssets()
		{
		}
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// How a scene is loaded.
	/// </summary>
	public enum LoadSceneMode
	{
		Additive,
	}

	/// <summary>
	/// Loads a scene by calling the builder the host registered for it; unloading destroys its objects.
	/// </summary>
	public static class SceneManager
	{
		public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		public static readonly List<string> loadedScenes = new List<string>();
		internal static string loading;

		public static void LoadScene(string name, LoadSceneMode mode)
		{
			loadedScenes.Add(name);
			loading = name;

			if (builders.TryGetValue(name, out var build))
			{
				build();
			}

			loading = null;
		}

		public static void UnloadSceneAsync(string name)
		{
			loadedScenes.Remove(name);

			foreach (var gameObject in PlayerLoop.objects.Where(o => o.scene == name).ToList())
			{
				PlayerLoop.Destroy(gameObject);
			}
		}
	}
}

namespace UnityEngine.Events
{
	/// <summary>
	/// A list of listeners called together.
	/// </summary>
	public class UnityEvent
	{
		private Action listeners;

		public void AddListener(Action call)
		{
			listeners += call;
		}

		public void Invoke()
		{
			listeners?.Invoke();
		}
	}
}

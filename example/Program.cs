using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Water;

namespace Example
{
	/// <summary>
	/// Plays Unity's part: builds the scenes from the game's classes, runs the frames, taps the buttons
	/// named on the command line and prints the screen as text.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			Boot();
			Frames(2, true);
			Console.Write(Screen());

			foreach (var step in args)
			{
				Console.WriteLine("> " + step);
				Step(step);
				Frames(2, true);
				Console.Write(Screen());
			}
		}

		/// <summary>
		/// Starts a clean world with the Main scene loaded, as the engine does at launch.
		/// </summary>
		public static void Boot()
		{
			PlayerLoop.Reset();

			SceneManager.builders["Main"] = () =>
			{
				Build<MainController>();
				Build<PanelFade>();
			};
			SceneManager.builders["Challenges"] = () => Build<ChallengesController>();
			// The game screen that opens the popup hands it a callback.
			SceneManager.builders["CompleteStars"] = () => Build<CompleteStarsController>().SetCallback(watched => Console.WriteLine("callback: video watched " + watched));
			SceneManager.builders["Cosmetic"] = () =>
			{
				var shop = new GameObject("CosmeticController").AddComponent<CosmeticController>();
				shop.waterPrefab = Prefab<CosmeticWaterItem>();
				shop.glassPrefab = Prefab<CosmeticGlassItem>();
				shop.pencilPrefab = Prefab<CosmeticPencilItem>();
				Fill(shop);
			};
			SceneManager.builders["Game"] = () => Build<GameController>();

			SceneManager.LoadScene("Main", LoadSceneMode.Additive);
		}

		/// <summary>
		/// A scene name loads that scene; "Type.Method" or "Type.Method:ID" taps that button. False when
		/// no such button is on screen.
		/// </summary>
		public static bool Step(string step)
		{
			if (SceneManager.builders.ContainsKey(step))
			{
				SceneManager.LoadScene(step, LoadSceneMode.Additive);
				return true;
			}

			var parts = step.Split('.', ':');
			var button = parts.Length > 1 ? Find(parts[0], parts.Length > 2 ? parts[2] : null) : null;
			var method = button?.GetType().GetMethod(parts[1], Type.EmptyTypes);

			if (method == null)
			{
				Console.WriteLine("no such button on screen: " + step);
				return false;
			}

			method.Invoke(button, null);
			return true;
		}

		public static void Frames(float seconds, bool realTime = false)
		{
			for (var i = 0; i < seconds * 30; i++)
			{
				PlayerLoop.Frame(1f / 30);

				if (realTime)
				{
					Thread.Sleep(33);
				}
			}
		}

		/// <summary>
		/// The live game component of that type, with that id when one is given.
		/// </summary>
		public static MonoBehaviour Find(string type, string id = null)
		{
			return Shown().FirstOrDefault(b => b.GetType().Name == type && (id == null || id.Equals(b.GetType().GetField("id")?.GetValue(b))));
		}

		/// <summary>
		/// Each loaded scene, with the public fields of its active game components.
		/// </summary>
		public static string Screen()
		{
			var screen = new StringBuilder();

			foreach (var scene in SceneManager.loadedScenes)
			{
				screen.AppendLine("[" + scene + "]");

				foreach (var behaviour in Shown().Where(b => b.gameObject.scene == scene))
				{
					var fields = behaviour.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
						.Select(f => (f.Name, shown: Describe(f.GetValue(behaviour)))).Where(f => f.shown != null);
					screen.AppendLine("  " + behaviour.GetType().Name + ": " + string.Join(", ", fields.Select(f => f.Name + "=" + f.shown)));
				}
			}

			return screen.ToString();
		}

		private static IEnumerable<MonoBehaviour> Shown()
		{
			return PlayerLoop.Live().Where(b => b.GetType().Namespace == "Water");
		}

		private static string Describe(object value)
		{
			if (value is GameObject gameObject)
			{
				return gameObject.activeSelf ? "on" : "off";
			}

			if (value is not Component component)
			{
				return value is string || value is ValueType ? value.ToString() : null;
			}

			var scale = component.transform.localScale.x;
			var shown = (component.gameObject.activeSelf ? "on" : "off") + (scale == 1 ? string.Empty : " scale " + scale.ToString("0.##"));

			return component switch
			{
				TextMeshProUGUI text => shown + " \"" + text.text + "\"",
				Image image => shown + " " + (image.sprite?.name ?? "no sprite") + " " + image.color,
				CanvasGroup group => shown + " alpha " + group.alpha.ToString("0.##"),
				_ => shown,
			};
		}

		private static T Build<T>() where T : MonoBehaviour
		{
			var behaviour = new GameObject(typeof(T).Name).AddComponent<T>();
			Fill(behaviour);
			return behaviour;
		}

		// A shop cell, off and with its timer hidden, as the scene file keeps it.
		private static GameObject Prefab<T>() where T : MonoBehaviour
		{
			var item = Build<T>();
			item.gameObject.SetActive(false);
			((GameObject)typeof(T).GetField("panelTimer").GetValue(item)).SetActive(false);
			return item.gameObject;
		}

		// Gives each empty public field a part of its own, as the scene file would.
		private static void Fill(Component owner)
		{
			foreach (var field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(owner) == null))
			{
				var type = field.FieldType;

				if (type == typeof(GameObject) || type.IsSubclassOf(typeof(Component)))
				{
					var child = new GameObject(field.Name);
					field.SetValue(owner, type == typeof(GameObject) ? child : child.AddComponent(type));
					child.transform.SetParent(owner.transform);
				}
				else if (type == typeof(UnityEvent))
				{
					field.SetValue(owner, new UnityEvent());
				}
				else if (type == typeof(AudioClip))
				{
					field.SetValue(owner, new AudioClip { name = field.Name });
				}
			}
		}
	}
}

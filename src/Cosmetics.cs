using System;
using System.Linq;
using UnityEngine;
using Five;

namespace Water
{
	/// <summary>
	/// Every water, glass and pencil in the game, and which of them the player owns and uses.
	/// </summary>
	public static class Cosmetics
	{
		public enum Type
		{
			Water,
			Glass,
			Pencil,
		}

		// The first of each kind is free, so the player always owns one.
		public static CosmeticWater[] allWaters =
		{
			new CosmeticWater { id = "water-blue", price = 0, color = new Color(0.2f, 0.6f, 1f) },
			new CosmeticWater { id = "water-green", price = 150, color = new Color(0.3f, 0.85f, 0.4f) },
			new CosmeticWater { id = "water-pink", price = 300, color = new Color(1f, 0.45f, 0.7f) },
		};

		public static CosmeticGlass[] allGlasses =
		{
			new CosmeticGlass { id = "glass-classic", price = 0, resourcesName = "glass-classic", color = new Color(1f, 1f, 1f), faceSad = "face-sad", faceHappy = "face-happy", faceExcited = "face-excited" },
			new CosmeticGlass { id = "glass-tall", price = 200, resourcesName = "glass-tall", color = new Color(0.8f, 0.9f, 1f), faceSad = "face-sad", faceHappy = "face-happy", faceExcited = "face-excited" },
			new CosmeticGlass { id = "glass-round", price = 400, resourcesName = "glass-round", color = new Color(1f, 0.9f, 0.6f), faceSad = "face-sad", faceHappy = "face-happy", faceExcited = "face-excited" },
		};

		public static CosmeticPencil[] allPencils =
		{
			new CosmeticPencil { id = "pencil-graphite", price = 0, resourcesName = "pencil-graphite", inkColor = new Color(0.2f, 0.2f, 0.2f) },
			new CosmeticPencil { id = "pencil-crayon", price = 150, resourcesName = "pencil-crayon", inkColor = new Color(0.9f, 0.2f, 0.2f) },
			new CosmeticPencil { id = "pencil-marker", price = 300, resourcesName = "pencil-marker", inkColor = new Color(0.1f, 0.3f, 0.9f) },
		};

		// Each priced item registers its remote price once, before GetPrice reads it.
		static Cosmetics()
		{
			foreach (var item in All(Type.Water).Concat(All(Type.Glass)).Concat(All(Type.Pencil)))
			{
				item.SetupRemoteVars();
			}
		}

		public static CosmeticWater GetWater(string id)
		{
			return Array.Find(allWaters, item => item.id == id);
		}

		public static CosmeticGlass GetGlass(string id)
		{
			return Array.Find(allGlasses, item => item.id == id);
		}

		public static CosmeticPencil GetPencil(string id)
		{
			return Array.Find(allPencils, item => item.id == id);
		}

		/// <summary>
		/// Free, bought, or unlocked for a time that has not run out.
		/// </summary>
		public static bool HasItem(Type type, string id)
		{
			return Array.Find(All(type), item => item.id == id).price == 0 || SecurePrefs.GetLong(Key("cosmetic_", type, id)) == 1 || GetUnlockLimitedDuration(type, id) > 0;
		}

		public static void UnlockItem(Type type, string id)
		{
			SecurePrefs.SetLong(Key("cosmetic_", type, id), 1);
		}

		public static void UseItem(Type type, string id)
		{
			SecurePrefs.SetString(Key("cosmetic_used_", type, null), id);
		}

		public static CosmeticWater GetUsedWater()
		{
			return GetUsed(Type.Water, allWaters);
		}

		public static CosmeticGlass GetUsedGlass()
		{
			return GetUsed(Type.Glass, allGlasses);
		}

		public static CosmeticPencil GetUsedPencil()
		{
			return GetUsed(Type.Pencil, allPencils);
		}

		/// <summary>
		/// Seconds left of a timed unlock, saved as its end in unix seconds; 0 when there is none.
		/// </summary>
		public static long GetUnlockLimitedDuration(Type type, string id)
		{
			return Math.Max(0, SecurePrefs.GetLong(Key("cosmetic_limited_", type, id)) - DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		}

		private static CosmeticItem[] All(Type type)
		{
			return type == Type.Water ? allWaters : type == Type.Glass ? allGlasses : allPencils;
		}

		private static string Key(string prefix, Type type, string id)
		{
			return prefix + type.ToString().ToLower() + (id == null ? string.Empty : "_" + id);
		}

		// The used item while it is still owned, else the free first one.
		private static T GetUsed<T>(Type type, T[] items) where T : CosmeticItem
		{
			var id = SecurePrefs.GetString(Key("cosmetic_used_", type, null));
			var used = Array.Find(items, item => item.id == id);
			return used != null && HasItem(type, used.id) ? used : items[0];
		}
	}
}

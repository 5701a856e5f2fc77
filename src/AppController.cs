using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Five;
using Albeza;

namespace Water
{
	/// <summary>
	/// Keeps the player's level progress and coins, and hands requests on to the shop and the ads.
	/// </summary>
	public class AppController : Singleton<AppController>
	{
		private static readonly Dictionary<string, long> levelCounts = new Dictionary<string, long>
		{
			{ "dont_drop", 20 },
			{ "flip", 20 },
			{ "turn_on", 20 },
		};

		public long Coins
		{
			get { return SecurePrefs.GetLong("coins"); }
		}

		public void AddCoins(long amount, string source)
		{
			SecurePrefs.AddLong("coins", amount);
			Tracker.Instance.Log("player.coins", Tracker.PayloadBasic(), new Dictionary<string, object> { { "amount", amount }, { "source", source } });
		}

		public long GetLevelCurrent(string levelClass)
		{
			return SecurePrefs.GetLong("level_current_" + levelClass, 1);
		}

		public long GetLevelCount(string levelClass)
		{
			return levelCounts[levelClass];
		}

		public bool IsChallengeCompleted(string levelClass)
		{
			return GetLevelCurrent(levelClass) > GetLevelCount(levelClass);
		}

		/// <summary>
		/// Total stars saved for the levels from fromLevel to the last.
		/// </summary>
		public long GetLevelStars(string levelClass, long fromLevel)
		{
			var stars = 0L;

			for (var level = fromLevel; level <= GetLevelCount(levelClass); level++)
			{
				stars += SecurePrefs.GetLong("level_stars_" + levelClass + "_" + level);
			}

			return stars;
		}

		public void ChooseLevel(string levelClass, long level)
		{
			SecurePrefs.SetLong("level_current_" + levelClass, level);
		}

		/// <summary>
		/// Opens the coin shop over the current screen.
		/// </summary>
		public void OpenShop()
		{
			SceneManager.LoadScene("Shop", LoadSceneMode.Additive);
		}

		public void ShowRewardedAd(Action onRewarded, string placement)
		{
			Singleton<AlbezaController>.Instance.ShowRewardedAd(placement, onRewarded);
		}

		public static Dictionary<string, object> PayloadCosmetic(string id, string type, int price)
		{
			return new Dictionary<string, object> { { "id", id }, { "type", type }, { "price", price } };
		}

		/// <summary>
		/// 3725 seconds shows as "01:02:05".
		/// </summary>
		public static string SecondsToTimer(long seconds)
		{
			return TimeSpan.FromSeconds(seconds).ToString(@"hh\:mm\:ss");
		}
	}
}

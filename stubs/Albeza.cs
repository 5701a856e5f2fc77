// Stand-in for Albeza, the publisher SDK: input switch, rewarded ads and the event tracker. No ad
// network or analytics server is reached: ads count as watched and events are printed.
using System;
using System.Collections.Generic;
using System.Linq;
using Five;

namespace Albeza
{
	/// <summary>
	/// Input switch and rewarded ads.
	/// </summary>
	public class AlbezaController : Singleton<AlbezaController>
	{
		public bool inputEnabled = true;

		public void DisableInput()
		{
			inputEnabled = false;
		}

		public void EnableInput()
		{
			inputEnabled = true;
		}

		public void ShowRewardedAd(string placement, Action onRewarded)
		{
			Console.WriteLine("rewarded ad: " + placement);
			onRewarded();
		}
	}

	/// <summary>
	/// Analytics events, printed with their pairs.
	/// </summary>
	public class Tracker
	{
		public static Tracker Instance { get; } = new Tracker();

		public static Dictionary<string, object> PayloadBasic()
		{
			return new Dictionary<string, object> { { "time", DateTime.UtcNow.ToString("s") } };
		}

		public void Log(string name, params Dictionary<string, object>[] payloads)
		{
			Console.WriteLine("track: " + name + string.Concat(payloads.SelectMany(p => p).Select(p => " " + p.Key + "=" + p.Value)));
		}
	}
}

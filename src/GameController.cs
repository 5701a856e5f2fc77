using UnityEngine;

namespace Water
{
	/// <summary>
	/// The game scene's controller; the level to play is set before the scene loads.
	/// </summary>
	public class GameController : MonoBehaviour
	{
		public static string levelClass;
		public static long level;

		public static void SetGameInfo(string levelClass, long level)
		{
			GameController.levelClass = levelClass;
			GameController.level = level;
		}

		private void Start()
		{
			PanelFade.Hide();
		}
	}
}

using UnityEngine.UI;
using Five;

namespace Water
{
	/// <summary>
	/// The main scene, which stays loaded under the other screens and shows the cosmetics in use.
	/// </summary>
	public class MainController : SceneSingleton<MainController>
	{
		public Image glass, water, pencil;

		public void Start()
		{
			PanelFade.Hide();
			UpdateObjects();
		}

		public void UpdateObjects()
		{
			var usedGlass = Cosmetics.GetUsedGlass();
			glass.sprite = usedGlass.LoadGlassSprite();
			glass.color = usedGlass.color;

			water.color = Cosmetics.GetUsedWater().color;
			pencil.sprite = Cosmetics.GetUsedPencil().LoadSprite();
		}
	}
}

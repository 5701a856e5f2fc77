using UnityEngine;
using DG.Tweening;
using Five;

namespace Water
{
	/// <summary>
	/// The panel in the main scene that covers the screen while screens change.
	/// </summary>
	public class PanelFade : SceneSingleton<PanelFade>
	{
		public CanvasGroup canvasGroup;

		public static void Show(TweenCallback callback)
		{
			Instance.canvasGroup.DOFade(1, 0.3f).OnComplete(callback);
		}

		public static void Hide()
		{
			Instance.canvasGroup.DOFade(0, 0.3f);
		}
	}
}

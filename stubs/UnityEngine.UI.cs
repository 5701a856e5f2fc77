// Stand-in for Unity's UI package (UnityEngine.UI): the image and button components the screens hold.
using UnityEngine;

namespace UnityEngine.UI
{
	/// <summary>
	/// Shows a sprite tinted by a colour.
	/// </summary>
	public class Image : Component
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);

		// Sizing is the renderer's work, and there is none here.
		public void SetNativeSize()
		{
		}
	}

	/// <summary>
	/// A tappable element; the host taps the method a button would call.
	/// </summary>
	public class Button : Component
	{
	}
}

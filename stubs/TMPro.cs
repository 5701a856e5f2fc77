// Stand-in for TextMeshPro (TMPro): a UI text component.
using UnityEngine;

namespace TMPro
{
	/// <summary>
	/// A UI text.
	/// </summary>
	public class TextMeshProUGUI : Component
	{
		public string text;
	}
}

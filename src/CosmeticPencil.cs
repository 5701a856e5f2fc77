/*
 * Pencil cosmetic data: a sprite resource name, an ink colour, and a price that can be set
 * remotely in the "cosmetic_pencil" group, keyed by the id with its hyphens removed.
 */
using System;
using UnityEngine;

namespace Water
{
	[Serializable]
	public class CosmeticPencil : CosmeticItem
	{
		public string resourcesName;
		public Color inkColor;

		public Sprite LoadSprite()
		{
			return Resources.Load<Sprite>("Cosmetics/Pencils/" + resourcesName);
		}

		public override void SetupRemoteVars()
		{
			if (price == 0)
			{
				return;
			}

			Five.RemoteVars.Add<int>("cosmetic_pencil", id.Replace("-", string.Empty), price);
		}

		/// <summary>
		/// Pencils with a default price of 0 skip the remote lookup and stay free.
		/// </summary>
		public override int GetPrice()
		{
			if (price == 0)
			{
				return 0;
			}

			return Five.RemoteVars.Get<int>("cosmetic_pencil", id.Replace("-", string.Empty));
		}
	}
}

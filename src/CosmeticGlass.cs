/*
 * Serializable glass cosmetic data: resource names for the glass sprite and its three face
 * sprites, a tint colour, and a default price whose live value comes from remote variables.
 */
using System;
using UnityEngine;

namespace Water
{
	[Serializable]
	public class CosmeticGlass : CosmeticItem
	{
		public string resourcesName;
		public Color color;

		public string faceSad, faceHappy, faceExcited;

		public Sprite LoadGlassSprite()
		{
			return Resources.Load<Sprite>("Cosmetics/Glasses/" + resourcesName);
		}

		public Sprite LoadFaceSadSprite()
		{
			return Resources.Load<Sprite>("Cosmetics/Faces/" + faceSad);
		}
		
		public Sprite LoadFaceHappySprite()
		{
			return Resources.Load<Sprite>("Cosmetics/Faces/" + faceHappy);
		}
		
		public Sprite LoadFaceExcitedSprite()
		{
			return Resources.Load<Sprite>("Cosmetics/Faces/" + faceExcited);
		}

		/// <summary>
		/// Registers the default price in the "cosmetic_glass" group under the id with its hyphens
		/// removed; items with a price of 0 are never registered.
		/// </summary>
		public override void SetupRemoteVars()
		{
			if (price == 0)
			{
				return;
			}

			Five.RemoteVars.Add<int>("cosmetic_glass", id.Replace("-", string.Empty), price);
		}

		/// <summary>
		/// A zero default price stays free without a lookup. Otherwise the remote value is read
		/// with the same key as SetupRemoteVars, so id "glass-03" becomes "glass03".
		/// </summary>
		public override int GetPrice()
		{
			if (price == 0)
			{
				return 0;
			}

			return Five.RemoteVars.Get<int>("cosmetic_glass", id.Replace("-", string.Empty));
		}
	}
}

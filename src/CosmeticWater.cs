/*
 * Water cosmetic data holding a colour; its price is registered and read as a remote variable in
 * the "cosmetic_water" group unless the default price is 0.
 */
using System;
using UnityEngine;

namespace Water
{
	[Serializable]
	public class CosmeticWater : CosmeticItem
	{
		public Color color;

		public override void SetupRemoteVars()
		{
			if (price == 0)
			{
				return;
			}

			Five.RemoteVars.Add<int>("cosmetic_water", id.Replace("-", string.Empty), price);
		}

		public override int GetPrice()
		{
			if (price == 0)
			{
				return 0;
			}

			return Five.RemoteVars.Get<int>("cosmetic_water", id.Replace("-", string.Empty));
		}
	}
}

/*
 * Base cosmetic record with an id and a default price; the base version registers nothing remotely
 * and reports a price of 0.
 */
using System;
using UnityEngine;

namespace Water
{
	[Serializable]
	public class CosmeticItem
	{
		public string id;
		public int price;

		public virtual void SetupRemoteVars()
		{
			
		}

		public virtual int GetPrice()
		{
			return 0;
		}
	}
}

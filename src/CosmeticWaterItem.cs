/*
 * Shows one shop row for a water colour. Init paints the swatch, chooses Locked, Unlocked or
 * Equipped from ownership and the water in use, and shows a countdown for a limited-time unlock.
 * OnClick equips an owned water, buys and equips it when the player has enough coins, or opens the
 * shop, then raises onClick so the controller refreshes all rows. Update ticks the countdown and
 * re-initialises the row when it ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using Five;

namespace Water
{
	public class CosmeticWaterItem : MonoBehaviour
	{
		/// <summary>
		/// Whole UTC seconds when duration was read, used as the zero point of the countdown.
		/// </summary>
		private long lastUpdatedDuration;
		private float duration;
		
		public string id;
		
		public TextMeshProUGUI textPrice;
		public Image waterColor;
		public GameObject panelUnlocked, panelLocked, panelEquipped;
		public GameObject panelTimer;
		public TextMeshProUGUI panelTimerText;

		public AudioClip soundUnlock;

		public UnityEvent onClick, onDurationEnded;
		
		public void Init(string id)
		{
			this.id = id;
			
			var cosmetic = Cosmetics.GetWater(id);
			textPrice.text = cosmetic.price.ToString();
			
			waterColor.color = cosmetic.color;
			
			CosmeticController.State state = CosmeticController.State.Locked;

			if (Cosmetics.HasItem(Cosmetics.Type.Water, cosmetic.id))
			{
				// An owned water is Equipped only when the water in use is this exact object.
				state = Cosmetics.GetUsedWater() == cosmetic ? CosmeticController.State.Equipped : CosmeticController.State.Unlocked;
			}
			
			ChangeState(state);
			
			duration = Cosmetics.GetUnlockLimitedDuration(Cosmetics.Type.Water, id);

			if (duration > 0)
			{
				// Whole-second timestamp, so the displayed timer changes once per second.
				lastUpdatedDuration = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
				
				panelTimer.SetActive(true);
			}
		}

		public void ChangeState(CosmeticController.State state)
		{
			panelUnlocked.SetActive(state == CosmeticController.State.Unlocked);
			panelLocked.SetActive(state == CosmeticController.State.Locked);
			// Unlike the glass and pencil rows, this row has no separate equipped image to sync.
			panelEquipped.SetActive(state == CosmeticController.State.Equipped);
		}
		
		public void OnClick()
		{
			var cosmetic = Cosmetics.GetWater(id);
			
			if (Cosmetics.HasItem(Cosmetics.Type.Water, cosmetic.id))
			{
				Cosmetics.UseItem(Cosmetics.Type.Water, cosmetic.id);
			}
			else if (AppController.Instance.Coins >= cosmetic.GetPrice())
			{
				// Spends the remote-resolved price and passes the category used for coin
				// accounting.
				AppController.Instance.AddCoins(-cosmetic.GetPrice(),
					"cosmetic_water");
				
				Cosmetics.UnlockItem(Cosmetics.Type.Water, cosmetic.id);
				Cosmetics.UseItem(Cosmetics.Type.Water, cosmetic.id);
				
				AudioManager.Instance.Play(soundUnlock);
				
				Albeza.Tracker.Instance.Log("player.unlockCosmetic", Albeza.Tracker.PayloadBasic(), AppController.PayloadCosmetic(id.Replace("-", string.Empty), "water", cosmetic.price));
			}
			else
			{
				AppController.Instance.OpenShop();
			}
			
			onClick.Invoke();
		}

		private void Update()
		{
			if (panelTimer.activeSelf)
			{
				// Seconds left is duration minus the seconds since Init; a duration of 10 read 4 s
				// ago shows 6.
				var timer = Convert.ToInt64(duration - (DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond - lastUpdatedDuration));

				if (timer > 0)
				{
					panelTimerText.text = AppController.SecondsToTimer(timer);
				}
				else
				{
					panelTimer.SetActive(false);
					// The timer panel is already hidden, so this branch fires once; Init then
					// shows the row's new state.
					onDurationEnded.Invoke();
					Init(id);
				}
			}
		}
	}
}
